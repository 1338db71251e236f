// Does SQL Server's part: opens the caller's session, calls each routine as a query would and
// fires InsWarenkorb for each insert into Warenkorb.
#:package Microsoft.Data.Sqlite@10.0.15
#:project ../src/Backend.csproj
using System.Data.SqlTypes;
using System.Transactions;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.Server;

SqliteConnection sitzung = new SqliteConnection("Data Source=:memory:");
sitzung.Open();
SqlContext.Connection = sitzung;
SqlContext.Pipe = new SqlPipe(Console.Out);
SqlConnection kontext = new SqlConnection("context connection = true");
kontext.Open();
// Tabellen.sql is read from the build output folder and must create the tables before the insert
// on the next line fills Artikel.
Ausfuehren(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Tabellen.sql")));
Ausfuehren("INSERT INTO Artikel VALUES (1, $0, $1), (2, $2, $3), (3, $4, $5)", "Buch", 12.5, "Lampe", 49.9, "Stuhl", 120.0);

Console.WriteLine(UserDefinedFunctions.MeineErsteFunktion());
Console.WriteLine(UserDefinedFunctions.MeineZweiteFunktion(3, 4));
SqlInt16 c = 5;
Console.WriteLine($"Test_SP1(1, 2, c = 5): Rückgabe {StoredProcedures.Test_SP1(1, 2, ref c)}, c = {c}");
StoredProcedures.Test_SP2();
StoredProcedures.ZinsesZins(1000, 2020, 3, 5);

// Two partial aggregates get alternating rows and are then merged. If rows come back in insert
// order, gruppen[0] gets 12.5 and 120.0 and gruppen[1] gets 49.9.
Spezialsumme[] gruppen = { new Spezialsumme(), new Spezialsumme() };
gruppen[0].Init();
gruppen[1].Init();
SqlDataReader preise = new SqlCommand("SELECT Preis FROM Artikel", kontext).ExecuteReader();
for (int i = 0; preise.Read(); i++)
    gruppen[i % 2].Accumulate((double)preise["Preis"]);
preise.Close();
// Merge has to come before Terminate so that gruppen[0] holds every row.
gruppen[0].Merge(gruppen[1]);
Console.WriteLine($"Spezialsumme(Preis): {gruppen[0].Terminate()}");

Einfuegen(1, 12.5, 2, 49.9);
Einfuegen(1, 12.5, 3, 120.0);
SqlContext.Pipe.Send(new SqlCommand("SELECT * FROM Warenkorb", kontext).ExecuteReader());

void Einfuegen(params object[] werte)
{
    // WHERE 0 copies Warenkorb's columns with no rows, giving an empty Inserted table for the
    // trigger to read.
    Ausfuehren("CREATE TEMP TABLE Inserted AS SELECT * FROM Warenkorb WHERE 0");
    Ausfuehren("INSERT INTO Inserted VALUES ($0, $1), ($2, $3)", werte);
    using CommittableTransaction transaktion = new CommittableTransaction();
    // The trigger sees this ambient transaction only while Transaction.Current points at it, so it
    // is cleared right after the call.
    Transaction.Current = transaktion;
    Triggers.InsWarenkorb();
    Transaction.Current = null;
    // An aborted transaction means the trigger rejected the insert, so Inserted is not copied into
    // Warenkorb.
    if (transaktion.TransactionInformation.Status == TransactionStatus.Aborted)
        Console.WriteLine("InsWarenkorb: Einfügen zurückgesetzt");
    else
    {
        Ausfuehren("INSERT INTO Warenkorb SELECT * FROM Inserted");
        transaktion.Commit();
    }
    Ausfuehren("DROP TABLE Inserted");
}

void Ausfuehren(string sql, params object[] werte)
{
    SqliteCommand befehl = sitzung.CreateCommand();
    befehl.CommandText = sql;
    for (int i = 0; i < werte.Length; i++)
        befehl.Parameters.AddWithValue("$" + i, werte[i]);
    befehl.ExecuteNonQuery();
}
