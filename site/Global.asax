<%@ Application Language="C#" %>
<script runat="server">
    // MariaDB 10.6+ names the charset of its SHOW TABLES / SHOW COLUMNS answers utf8mb3, a name MySql.Data 6.9 has
    // no entry for: give it the entry of utf8, the same encoding.
    void Application_Start(object sender, EventArgs e)
    {
        Type charSetMap = typeof(MySql.Data.MySqlClient.MySqlConnection).Assembly.GetType("MySql.Data.MySqlClient.CharSetMap");
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(charSetMap.TypeHandle);
        System.Collections.IDictionary mapping = (System.Collections.IDictionary)charSetMap
            .GetField("mapping", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        mapping["utf8mb3"] = mapping["utf8"];
    }
</script>
