/*
 * Runs the routines against a fresh in-memory SQLite session for each test instance, with
 * SqlContext pointed at that session and at a StringWriter pipe. Tests that use the pipe split its
 * text into lines through Zeilen. The trigger tests build an Inserted temp table and an ambient
 * CommittableTransaction, then read the transaction status afterwards.
 */
using System;
using System.Data.SqlTypes;
using System.IO;
using System.Transactions;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.Server;
using Xunit;

// SqlContext is static: the tests stay in this one class, so xunit runs them one after another.
public class RoutinenTests
{
    /// <summary>
    /// xunit creates a new instance for each test, so each test gets its own empty database.
    /// </summary>
    private readonly SqliteConnection _sitzung = new SqliteConnection("Data Source=:memory:");
    private readonly StringWriter _ausgabe = new StringWriter();

    public RoutinenTests()
    {
        _sitzung.Open();
        Ausfuehren(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Tabellen.sql")));
        SqlContext.Connection = _sitzung;
        SqlContext.Pipe = new SqlPipe(_ausgabe);
    }

    private void Ausfuehren(string sql, params object[] werte)
    {
        SqliteCommand befehl = _sitzung.CreateCommand();
        befehl.CommandText = sql;
        for (int i = 0; i < werte.Length; i++)
            befehl.Parameters.AddWithValue("$" + i, werte[i]);
        befehl.ExecuteNonQuery();
    }

    /// <summary>
    /// TrimEnd drops the final newline, so Split yields no empty last entry.
    /// </summary>
    private string[] Zeilen() => _ausgabe.ToString().TrimEnd().Split(Environment.NewLine);

    [Fact]
    public void SkalareFunktionen()
    {
        Assert.Equal("Mein erstes Funktionsergebnis ...", UserDefinedFunctions.MeineErsteFunktion().Value);
        Assert.Equal("Mein zweites Funktionsergebnis: 7", UserDefinedFunctions.MeineZweiteFunktion(3, 4).Value);
        Assert.Throws<SqlNullValueException>(() => UserDefinedFunctions.MeineZweiteFunktion(SqlInt32.Null, 4));
    }

    [Fact]
    public void SpezialsummeAlsText()
    {
        Spezialsumme a = new Spezialsumme(), b = new Spezialsumme();
        a.Init();
        b.Init();
        a.Accumulate(10);
        a.Accumulate(20);
        b.Accumulate(30);
        // Merge adds b's 30 to a's 10 + 20, which gives "60".
        a.Merge(b);
        Assert.Equal("60", a.Terminate().Value);
        // A single null input makes the whole result null.
        a.Accumulate(SqlDouble.Null);
        Assert.True(a.Terminate().IsNull);
    }

    [Fact]
    public void Test_SP1GibtAltenWertZurueck()
    {
        SqlInt16 c = 9;
        // The old value 9 comes back, and c becomes 3 + 4 = 7.
        Assert.Equal(9, StoredProcedures.Test_SP1(3, 4, ref c).Value);
        Assert.Equal(7, c.Value);
    }

    [Fact]
    public void ZinsesZinsSendetJahreUndBetraege()
    {
        StoredProcedures.ZinsesZins(1000, 2020, 3, 5);
        string[] zeilen = Zeilen();
        // A header and four year rows make five lines. zeilen[3] is 2022, two years on: 1000 ×
        // 1.05 × 1.05 = 1102.5.
        Assert.Equal(5, zeilen.Length);
        Assert.Equal(new[] { "Jahr\tBetrag", "2020\t1000" }, zeilen[..2]);
        Assert.Equal("2022\t1102.5", zeilen[3]);
    }

    [Fact]
    public void Test_SP2SendetArtikel()
    {
        Ausfuehren("INSERT INTO Artikel VALUES ($0, $1, $2)", 1, "Buch", 12.5);
        StoredProcedures.Test_SP2();
        Assert.Equal(new[] { "Nr\tBezeichnung\tPreis", "1\tBuch\t12.5" }, Zeilen());
    }

    [Theory]
    [InlineData(100.0, TransactionStatus.Active)]
    [InlineData(100.5, TransactionStatus.Aborted)]
    public void InsWarenkorbVerwirftZeileUeber100(double preis, TransactionStatus erwartet)
    {
        Ausfuehren("CREATE TEMP TABLE Inserted AS SELECT * FROM Warenkorb WHERE 0");
        Ausfuehren("INSERT INTO Inserted VALUES (1, $0), (2, $1)", 20.0, preis);
        using CommittableTransaction transaktion = new CommittableTransaction();
        Transaction.Current = transaktion;
        Triggers.InsWarenkorb();
        Transaction.Current = null;
        Assert.Equal(erwartet, transaktion.TransactionInformation.Status);
    }

    [Fact]
    public void InsWarenkorbMeldetPreisAndererArt()
    {
        // SQLite stores 150 in a DECIMAL column as an integer, so the value read back is not the
        // type the trigger casts to.
        Ausfuehren("CREATE TEMP TABLE Inserted (Artikel INT, Preis DECIMAL)");
        Ausfuehren("INSERT INTO Inserted VALUES (1, $0)", 150);
        Assert.Throws<InvalidCastException>(Triggers.InsWarenkorb);
    }
}
