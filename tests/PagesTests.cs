/*
 * Starts the site once per test class by launching the run script with a VCAP_SERVICES environment
 * binding "orders" as MySQL and "stock" as PostgreSQL, then waits until the site answers. Tests
 * reuse the fixture's HttpClient to check that each page returns JSON describing its binding, and
 * disposal stops the launched processes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using Xunit;

namespace Net_app_test.Tests
{
    // Starts the site through ../run, as a user would, with a MySQL and a PostgreSQL service bound.
    public class Site : IDisposable
    {
        public readonly HttpClient Client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:8080/") };
        readonly Process run;

        public Site()
        {
            // The run script is found four directory levels above the test binaries' folder.
            var start = new ProcessStartInfo(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../run")));
            start.Environment["VCAP_SERVICES"] =
                "{\"azure-mysqldb\":[{\"name\":\"orders\",\"credentials\":{\"hostname\":\"db.local\",\"port\":3306}}]," +
                "\"azure-postgresqldb\":[{\"name\":\"stock\",\"credentials\":{\"hostname\":\"pg.local\"}}]}";
            run = Process.Start(start);
            // Polls about once a second for up to 120 tries. A refused connection surfaces as
            // AggregateException from Result and is retried. Any status but 502 ends the wait, and
            // running out of tries still lets the tests run.
            for (int i = 0; i < 120; i++)
            {
                try { if (Client.GetAsync("").Result.StatusCode != HttpStatusCode.BadGateway) return; }
                catch (AggregateException) { }
                Thread.Sleep(1000);
            }
        }

        public void Dispose()
        {
            // Passing true kills the whole process tree, so servers started by run stop too.
            run.Kill(true);
        }
    }

    public class PagesTests : IClassFixture<Site>
    {
        readonly Site site;

        public PagesTests(Site site)
        {
            this.site = site;
        }

        [Theory]
        [InlineData("mysql_test.aspx", "\"hostname\": \"db.local\"", "\"service_name\":\"mysql\"}")]
        [InlineData("postgres_test.aspx", "\"hostname\": \"pg.local\"", "\"service_name\":\"postgres\"}")]
        [InlineData("sql_test.aspx", "{\"bind\":{null}, \"service_name\":\"sql\"}", "\"service_name\":\"sql\"}")]
        public void PageAnswersItsBinding(string page, string binding, string serviceName)
        {
            var response = site.Client.GetAsync(page).Result;
            string body = response.Content.ReadAsStringAsync().Result;

            Assert.Equal("application/json", response.Content.Headers.ContentType.MediaType);
            Assert.Contains(binding, body);
            // The service name must close the body, not just appear in it.
            Assert.EndsWith(serviceName, body);
        }

        [Theory]
        [InlineData("mysql_test.aspx", "orders")]
        [InlineData("postgres_test.aspx", "stock")]
        public void BoundAnswerIsJson(string page, string name)
        {
            string body = site.Client.GetStringAsync(page).Result;

            // The name must match the one set in VCAP_SERVICES, for example "orders" for the MySQL
            // page.
            Assert.Equal(name, JsonDocument.Parse(body).RootElement.GetProperty("bind").GetProperty("name").GetString());
        }
    }
}
