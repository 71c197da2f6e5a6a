/*
 * MVC controller that renders the home page with the entity context as its model, shows an intro
 * page, and expires the "Recently" cookie before sending the visitor back where they came from.
 * Each controller instance owns one context, released in Dispose.
 */
using FenlaTro.Models;
using System;
using System.Web;
using System.Web.Mvc;

namespace FenlaTro.Controllers
{
    public class HomeController : Controller
    {
        FenlaTroEntities db = new FenlaTroEntities();
        public ActionResult Index()
        {
            return View(db);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                db.Dispose();
            base.Dispose(disposing);
        }
        public ActionResult Gioi_Thieu()
        {
            
            return View();
        }
            #region Clear cookies
        public ActionResult ClearRecently()
        {
            if (Request.Cookies["Recently"] != null)
            {
                var c = Request.Cookies["Recently"];
                // A past expiry sent back in the response makes the browser drop the cookie.
                c.Expires = DateTime.Now.AddDays(-1);
                Response.Cookies.Add(c);
            }
            // A direct visit has no referrer, so fall back to the home page.
            if (Request.UrlReferrer == null)
            {
                return RedirectToAction("Index");
            }
            return Redirect(Request.UrlReferrer.OriginalString);
        }
        #endregion
    }
}
