/*
 * These tests round-trip the gallery form through its CSV file. Each test gets a fresh SceneEnv
 * with a new project named Alps, drives the UI through Player commands, and inspects the file that
 * ExportCsv writes or the fields that ImportCSV fills. The exported file is three lines: column
 * titles, column data types, then one data row of 53 columns. Rows are read back with a standard
 * quoted-CSV reader, so the tests check quoting as well as content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualBasic.FileIO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneEnv;

public class CsvJobTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with its own environment,
    /// and Dispose tears it down afterwards.
    /// </summary>
    readonly SceneEnv env = new SceneEnv().Start(1);

    // What the user types into the gallery form, by field (a path a/b where the image form has a field of the same name).
    static readonly (string field, int column, string value)[] Typed =
    {
        ("CsvManager/nameInputField", FenvovoCommon.columnName, "Alps 2024"),
        ("authorInputField", FenvovoCommon.columnAuthor, "Ann Lee"),
        ("CsvManager/descriptionInputField", FenvovoCommon.columnDescription, "Sunny day, \"best\" ever"),
        ("languageInputField", FenvovoCommon.columnLanguage, "en"),
        ("minimumAgeInputField", FenvovoCommon.columnAge, "12"),
        ("mainGalleryURLInputField", FenvovoCommon.columnMainURL, "https://example.org/alps.zip"),
        ("mainGalleryMirror1URLInputField", FenvovoCommon.columnMainMirror1, "https://m1.example.org/alps.zip"),
        ("highGalleryMirror2URLInputField", FenvovoCommon.columnHighMirror2, "https://m2.example.org/alps-high.zip"),
        ("thumb1URLInputField", FenvovoCommon.columnThumb1URL, "https://example.org/t1.jpg"),
        ("thumb2URLInputField", FenvovoCommon.columnThumb2URL, "https://example.org/t2.jpg"),
        ("thumb3Mirror1URLInputField", FenvovoCommon.columnThumb3Mirror1, "https://m1.example.org/t3.jpg"),
        ("thumb16_9URLInputField", FenvovoCommon.columnThumb16_9URL, "https://example.org/wide.jpg"),
        ("shortTitleInputField", FenvovoCommon.columnShortTitle, "Alps"),
        ("icon1Dropdown", FenvovoCommon.columnFormat1, "VR180"),
        ("icon3Dropdown", FenvovoCommon.columnFormat3, "2D"),
    };

    public CsvJobTests()
    {
        // The project name fixes the file checked by every test to Alps/Alps.csv under the
        // environment folder.
        env.NewProject("Alps");
    }

    public void Dispose() => env.Dispose();

    string Csv => Path.Combine(env.Dir, "Alps", "Alps.csv");

    static void FillForm() => SceneEnv.FillForm(Typed.Select(t => (t.field, t.value)));

    /// <summary>
    /// Quoted fields keep their commas, doubled quotes become single quotes, and spaces are kept,
    /// so each returned array holds the field values as the user typed them.
    /// </summary>
    static List<string[]> ReadCsv(string path)
    {
        using var parser = new TextFieldParser(path) { TextFieldType = FieldType.Delimited, HasFieldsEnclosedInQuotes = true, TrimWhiteSpace = false };
        parser.SetDelimiters(",");
        var rows = new List<string[]>();
        while (!parser.EndOfData)
        {
            rows.Add(parser.ReadFields());
        }
        return rows;
    }

    [Fact]
    public void ExportWritesTheFenvovoHeadersAndOneRowThatACsvReaderReadsBackAsTyped()
    {
        Assert.False(Player.Find("Input2").activeSelf);
        Assert.False(Player.Find("buttonMinus").GetComponent<Button>().interactable);
        FillForm();
        Assert.True(Player.Find("Input3").activeSelf);
        Assert.False(Player.Find("buttonPlus").GetComponent<Button>().interactable);
        // This targets the image form's nameInputField rather than CsvManager's, so the exported
        // name must still be "Alps 2024".
        Player.Execute("set nameInputField image name");
        Player.Execute("click ExportCsv");

        List<string[]> rows = ReadCsv(Csv);
        // Title row, data-type row and the one data row.
        Assert.Equal(3, rows.Count);
        Assert.Equal(Enumerable.Range(0, 53).Select(i => FenvovoCommon.ColumnTitles[i]), rows[0]);
        Assert.Equal(Enumerable.Range(0, 53).Select(i => FenvovoCommon.ColumnDataTypes[i]), rows[1]);
        foreach (var (field, column, value) in Typed)
        {
            // The field name is paired with the value so that a failing check names the form
            // field.
            Assert.Equal((field, value), (field, rows[2][column]));
        }
        // An untouched dropdown exports as "None", and an untouched password exports as an empty
        // cell.
        Assert.Equal("None", rows[2][FenvovoCommon.columnFormat2]);
        Assert.Equal("", rows[2][FenvovoCommon.columnPassword]);
    }

    [Fact]
    public void ExportAppendingToAGalleryCsvWritesItsHeadersThenTheNewRowThenItsOldRows()
    {
        string all = Path.Combine(env.Dir, "all galleries.csv");
        // The first old row quotes a field that contains a comma, to show old rows are copied
        // verbatim and not re-encoded.
        string oldRows = "Old One,Bob,\"old, desc\",de\nOld Two,Cy,plain,fr\n";
        File.WriteAllText(all, "Name,Author,Description,Language\nstring,string,string,string\n" + oldRows);
        FillForm();
        // The queued path answers the file prompt opened by the next click, which the following
        // assertion confirms by checking the input field.
        Player.Answers.Enqueue(all);
        Player.Execute("click setExistingCSVFileToAppend");
        Assert.Equal(all, Player.Find("inputFieldAppendCSV").GetComponent<TMP_InputField>().text);
        Player.Execute("click ExportCsv");

        string[] lines = File.ReadAllText(Csv).Split('\n');
        // The appended file's own two header lines replace the project headers.
        Assert.Equal(new[] { "Name,Author,Description,Language", "string,string,string,string" }, lines.Take(2));
        Assert.Equal(oldRows, string.Join("\n", lines.Skip(3)));
        List<string[]> rows = ReadCsv(Csv);
        Assert.Equal(("Alps 2024", "Sunny day, \"best\" ever"), (rows[2][0], rows[2][2]));
        Assert.Equal(new[] { "Old One", "Bob", "old, desc", "de" }, rows[3]);
        // Appending writes into the project CSV only; the chosen gallery file is left byte for
        // byte as it was.
        Assert.Equal("Name,Author,Description,Language\nstring,string,string,string\n" + oldRows, File.ReadAllText(all));
    }

    [Fact]
    public void ImportReadsTheDataRowOfTheProjectCsvBackIntoTheForm()
    {
        FillForm();
        Player.Execute("click ExportCsv");
        Player.Execute("click CloseProject");
        // Closing the project clears the form, so the values seen after import can only have come
        // from the file.
        Assert.Equal("", Text("CsvManager/nameInputField"));
        Player.Answers.Enqueue(Path.Combine(env.Dir, "Alps.ixvatixGallery"));
        Player.Execute("click RequestOpenProject");
        // Gives the project time to finish opening before the import runs.
        Player.Execute("wait 0.2");
        Player.Execute("click ImportCSV");

        foreach (var (field, _, value) in Typed)
        {
            Assert.Equal((field, value), (field, Text(field)));
        }
        Assert.Equal("None", Text("icon2Dropdown"));

        // A second import variant must leave the imported name intact and log no errors.
        Player.Execute("click ImportStereo3DHalfLrCsv");
        Assert.Equal("Alps 2024", Text("CsvManager/nameInputField"));
        Assert.Empty(env.Errors);
    }

    [Fact]
    public void RowQuotingWrapsCommaFieldsDoublesTheirQuotesAndImportUndoesItWithCrLfAndBareQuotes()
    {
        Player.Execute("set CsvManager/nameInputField 12\" vinyl");
        Player.Execute("set CsvManager/descriptionInputField say \"hi\", bob");
        Player.Execute("set authorInputField Ann, Bo");
        Player.Execute("click ExportCsv");
        // A field with a quote but no comma stays bare; fields with a comma are wrapped in quotes,
        // with inner quotes doubled.
        Assert.StartsWith("12\" vinyl,\"Ann, Bo\",\"say \"\"hi\"\", bob\",,", File.ReadAllLines(Csv)[2]);

        string[] row = Enumerable.Repeat("", 53).ToArray();
        row[FenvovoCommon.columnName] = "\"Lakes, \"\"north\"\"\"";
        row[FenvovoCommon.columnDescription] = "\"two\nlines, here\"";
        row[FenvovoCommon.columnLanguage] = "5\" prints";
        row[FenvovoCommon.columnShortTitle] = "Lakes";
        // This hand-written file uses CRLF line ends, a quoted newline inside a field and a bare
        // quote. The trailing "Other,X" row comes after the data row and must be ignored.
        File.WriteAllText(Csv, "Name,Author\r\nstring,string\r\n" + string.Join(",", row) + "\r\nOther,X\r\n");
        Player.Execute("click ImportCSV");
        // The author cell is empty in the written row, so the author field imports as an empty
        // string.
        Assert.Equal(("Lakes, \"north\"", "two\nlines, here", "5\" prints", "Lakes", ""),
            (Text("CsvManager/nameInputField"), Text("CsvManager/descriptionInputField"), Text("languageInputField"), Text("shortTitleInputField"), Text("authorInputField")));
    }
}
