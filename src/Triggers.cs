using System;
using Microsoft.SqlServer.Server;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Transactions;
using System.Data.Sql;

public partial class Triggers
{
    // For-Insert-Trigger
    [SqlTrigger(Name = "InsWarenkorb", Target = "Warenkorb", Event = "FOR INSERT")]
    public static void InsWarenkorb()
    {

        // The context connection runs inside the inserting statement's session, which is what
        // makes the Inserted pseudo-table readable here.
        SqlConnection invokingConnection = new SqlConnection("context connection = true");
        invokingConnection.Open();

        SqlCommand cmd = new SqlCommand("SELECT * FROM Inserted", invokingConnection);

        SqlDataReader reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            try
            {
                // A single row priced above 100 rolls back the entire insert, including every
                // other row of the same statement; a NULL price is not above 100.
                if (reader["Preis"] != DBNull.Value && (double)reader["Preis"] > 100)
                    Transaction.Current.Rollback();
            }
            // SQL Server answers the rollback with this exception; any other error reaches the caller.
            catch (SqlException)
            {
            }
        }
        reader.Close();

        invokingConnection.Close();

    }
};
