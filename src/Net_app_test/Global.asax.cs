/*
 * Application class for the site; nothing runs at application start.
 */
using System;
using System.Web;

namespace Net_app_test
{
    public class Global : System.Web.HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            
        }
    }
}
