namespace org.renlarex.utility
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;

    using BitFactory.Logging;

    using MySqlConnector;

    /// <summary>
    /// The use cases' database (schema.sql): projects, use cases and what a project saves.
    /// </summary>
    public class DB
    {
        private readonly string connectionString;
        private readonly string project;

        /// <summary>Initializes a new instance of the <see cref="DB"/> class.</summary>
        public DB(string dbType, Logger logger, string location, string projectPath, string project, Hashtable connection)
        {
            this.project = project;
            this.connectionString = new MySqlConnectionStringBuilder { Server = location, Database = (string)connection["database"],
                UserID = (string)connection["user"], Password = (string)connection["password"] }.ConnectionString;
        }

        /// <summary>Records the project with its type, once.</summary>
        public void addProjectVal(string project, string type) => this.Query("INSERT IGNORE INTO projects (name, type) VALUES (@p0, @p1)", project, type);

        /// <summary>Gets the project's type, '_' and the use case's name.</summary>
        public string getConstructedUCName(string code)
        {
            var row = this.Query("SELECT p.type, u.name FROM projects p, usecases u WHERE p.name = @p0 AND u.id = @p1", this.project, code).Rows[0];
            return row[0] + "_" + row[1];
        }

        /// <summary>Gets the use case's parameters: id, name, units and the project's value, else the default.</summary>
        public DataTable getNonSpatialValues(string project, string code) => this.Query(
            "SELECT n.id, n.name, n.units, COALESCE(v.value, n.default_value) AS value FROM nonspatial_params n "
            + "LEFT JOIN nonspatial_values v ON v.param_id = n.id AND v.project = @p0 WHERE n.usecase_id = @p1 ORDER BY n.id",
            project,
            code);

        /// <summary>Saves a non-spatial parameter's value for the project.</summary>
        public void saveNonSpatialValue(string project, object paramId, double value) =>
            this.Query("REPLACE INTO nonspatial_values (project, param_id, value) VALUES (@p0, @p1, @p2)", project, paramId, value);

        /// <summary>Replaces the waterbodies that the project uses with the given ids and areas.</summary>
        public void saveWaterbodies(IEnumerable<KeyValuePair<object, double>> waterbodies)
        {
            this.Query("DELETE FROM waterbodies WHERE project = @p0", this.project);
            foreach (var waterbody in waterbodies)
            {
                this.Query("INSERT INTO waterbodies (project, comid, area) VALUES (@p0, @p1, @p2)", this.project, waterbody.Key, waterbody.Value);
            }
        }

        /// <summary>Runs SQL with the values as @p0, @p1, …; gives the rows read.</summary>
        public DataTable Query(string sql, params object[] values)
        {
            using (var connection = new MySqlConnection(this.connectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                connection.Open();
                for (var i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }

                var table = new DataTable();
                table.Load(command.ExecuteReader());
                return table;
            }
        }
    }
}
