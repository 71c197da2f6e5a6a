/*
 * Configures the MVC site at startup and restores per-visitor state when a session begins.
 * Application_Start registers a case-insensitive CHARINDEX scalar function with SQLite and maps
 * the default controller/action/id route. Session_Start copies the remembered user name and cart
 * from the "Login" and "Cart" cookies into session, so later requests find them. CharIndex backs
 * that SQL function and returns a 1-based position, as SQL Server does.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using FenlaTro.Models;

namespace FenlaTro
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            // Registered first, so any SQL that later calls CHARINDEX finds it.
            SQLiteFunction.RegisterFunction(typeof(CharIndex));
            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            // With these defaults, "/" goes to Home/Index, and "/San_Pham/CT_SanPham/NK01" passes
            // id "NK01".
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Home", action = "Index", id = UrlParameter.Optional });
        }

        //----Khôi phục đăng nhập và giỏ hàng từ cookie "Login" và "Cart" (Ghi nhớ)----//
        protected void Session_Start()
        {
            HttpCookie login = Request.Cookies["Login"];
            if (login != null && login.Values["User"] != null)
                Session["User"] = login.Values["User"];
            HttpCookie cart = Request.Cookies["Cart"];
            // A missing or key-less cookie leaves Session["Cart"] unset.
            if (cart == null || !cart.HasKeys)
                return;
            List<Cart> LCart = new List<Cart>();
            // Each cookie key is a product id and its value a quantity, so SS02=1 gives one Cart
            // line; int.Parse throws FormatException on a non-numeric value.
            foreach (string key in cart.Values.AllKeys)
                LCart.Add(new Cart { MaSanPham = key, SoLuong = int.Parse(cart.Values[key]) });
            Session["Cart"] = LCart;
        }
    }

    //----CHARINDEX không phân biệt hoa thường (như collation mặc định của SQL Server) cho Contains trên SQLite----//
    [SQLiteFunction(Name = "CHARINDEX", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class CharIndex : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            // A NULL in either argument makes the result NULL.
            if (args[0] is DBNull || args[1] is DBNull)
                return DBNull.Value;
            // Argument 0 is searched for inside argument 1, and IndexOf's -1 becomes 0 for no
            // match. For example, ("ab", "xAbc") gives 1 + 1 = 2, and an empty needle gives 1.
            return args[1].ToString().IndexOf(args[0].ToString(), StringComparison.OrdinalIgnoreCase) + 1;
        }
    }
}
