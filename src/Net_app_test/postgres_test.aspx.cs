/*
 * Reports the PostgreSQL service binding the app can see. On a first request it parses
 * VCAP_SERVICES and looks for a service key containing the provider string. It writes JSON pairing
 * that key's first instance, under "bind", with service_name "postgres". A fixed body goes out
 * instead when nothing matches. Clear and End make the response carry only that text.
 */
using System;
using System.Linq;
using Newtonsoft.Json;


namespace Net_app_test
{
    public class postgres_test : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                const string providerName = "azure-postgresqldb";
                string json = System.Environment.GetEnvironmentVariable("VCAP_SERVICES");

                string connectionString = "";

                if (json != null)
                {
                    dynamic services = JsonConvert.DeserializeObject(json);
                    foreach (var obj in services.Children())
                    {
                        // Lowercasing the key makes the test case-insensitive; the break means
                        // only the first matching key in enumeration order is used.
                        if (((string)obj.Name).ToLowerInvariant().Contains(providerName))
                        {
                            // Only element 0 of the service's instance array is emitted, as its
                            // JSON text.
                            connectionString = "{\"bind\":"+obj.Value[0]+", \"service_name\":\"postgres\"}";
                            Console.WriteLine("Bound service: " + (string)obj.Name);
                            break;


                        }
                    }
                }

                // Covers both a missing environment variable and a variable with no matching key.
                if (string.IsNullOrEmpty(connectionString))
                {
                    connectionString =
                        "{\"bind\":{null}, \"service_name\":\"postgres\"}";
                }
                
                

                Response.Clear();

                // this content type is recognized by JSON viewers
                Response.ContentType = "application/json; charset=utf-8";
                Response.Write(connectionString);
                // Ends processing so the page markup is not appended after the JSON.
                Response.End();

            }
        }

        
    }
}
