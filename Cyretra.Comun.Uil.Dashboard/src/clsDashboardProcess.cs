/*
 * Calls the dashboard platform over HTTP with the shared access token. One method lists the
 * dashboards published for a product and turns any failure into an empty list. The other posts
 * JSON for a chosen dashboard and turns the returned hash into a viewable address. Both read the
 * base address from DashboardConsts on each call.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using LibCyretra.Aos.DefGen;

namespace Cyretra.Comun.Uil.Dashboard
{
    public class clsDashboardProcess
    {
        /// <summary>
        /// Starts with an empty list and replaces it only when the body deserializes and its total
        /// is above zero, so a total of 0 gives an empty list even if dashboards were sent.
        /// </summary>
        public static List<Dashboard> GetDashboardListViaAPI(string valProgramInitial)
        {
            List<Dashboard> dashboards = new List<Dashboard>();
            try
            {

                // The product code goes into the query string as given, without URL encoding.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(DashboardConsts.UrlPlataforma() + "api/dashs?producto=" + valProgramInitial);
                request.Headers.Add("x-access-token", DashboardConsts.TokenAuth);
                request.Method = "GET";
                request.ContentType = "application/json";
                request.Accept = "application/json";

                using (WebResponse response = request.GetResponse())
                {
                    using (Stream strReader = response.GetResponseStream())
                    {
                        root dashboardList = JsonConvert.DeserializeObject<root>(new StreamReader(strReader, System.Text.Encoding.UTF8).ReadToEnd());
                        if (dashboardList != null && dashboardList.total > 0)
                        {
                            dashboards = dashboardList.dashboards;
                        }
                    }
                }
            }
            catch
            {
            }
            // Also reached after any exception, such as a network error or the non-success status
            // that GetResponse throws for, returning the empty list.
            return dashboards;
        }

        public static List<Dashboard> GetDashboardListViaAPI()
        {
            return GetDashboardListViaAPI(LibDefGen.ProgramInfo.ProgramInitials);
        }

        static void ByPassSecurity()
        {
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// Posts valJson to the process path of the selected dashboard. On HTTP 200 it returns base
        /// + "dashboards/" + hash from the reply; another success status returns an empty string,
        /// and errors reach the caller.
        /// </summary>
        public static string SendDataAndObtainUrldashboard(string valUrlSeleccionado, string valJson)
        {
            try
            {
                string urlSeleccionado = string.Empty;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(DashboardConsts.UrlPlataforma() + "dashboards/process/" + valUrlSeleccionado + "/");
                var encoding = new UTF8Encoding();
                var bytes = encoding.GetBytes(valJson);
                request.ProtocolVersion = HttpVersion.Version11;
                request.Headers.Add("x-access-token", DashboardConsts.TokenAuth);
                request.Method = "POST";
                request.ContentType = "application/json";
                // Length is the UTF-8 byte count, not the character count, so non-ASCII JSON is
                // sized correctly.
                request.ContentLength = bytes.Length;
                using (var newStream = request.GetRequestStream())
                {
                    newStream.Write(bytes, 0, bytes.Length);
                    newStream.Close();
                }
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    roothash rootUrlDashboard = JsonConvert.DeserializeObject<roothash>(new StreamReader(response.GetResponseStream()).ReadToEnd());
                    urlSeleccionado = DashboardConsts.UrlPlataforma() + "dashboards/" + rootUrlDashboard.hash;
                }
                return urlSeleccionado;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
