/*
 * JSON shapes for the platform replies: root holds the dashboard list and roothash the hash of a
 * processed dashboard. Property names match the JSON keys.
 */
using System.Collections.Generic;

namespace Cyretra.Comun.Uil.Dashboard
{
    public class roothash
    {
        public string hash { get; set; }
    }

    public class root
    {
        public string status { get; set; }
        public int total { get; set; }
        public List<Dashboard> dashboards { get; set; }
    }

    public class Dashboard
    {
        public string id { get; set; }
        public string nombre { get; set; }
        public string producto { get; set; }
        public string caracteristica { get; set; }
        public string url { get; set; }
        public string descripcion { get; set; }
        public string image { get; set; }
        public List<Query> queries { get; set; }
        /// <summary>
        /// Stays false unless the JSON sets it, since deserialization leaves missing properties at
        /// their defaults.
        /// </summary>
        public bool TienePermiso { get; set; }
    }

    public class Query
    {
        public string tablename { get; set; }
        public string query { get; set; }
    }
}
