using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

public class CsvVariantsTests : IDisposable
{
    readonly string saved = Environment.GetEnvironmentVariable("IXVATIX_ROOT");
    readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ixv-csvvar-" + Guid.NewGuid())).FullName;

    // The gallery form as typed; commas (quoted in the CSV) in fields that each variant reads through a different unquoting helper.
    static readonly (string field, string value)[] Typed =
    {
        ("CsvManager/nameInputField", "Alps 2024"),
        ("authorInputField", "Lee, Ann"),
        ("CsvManager/descriptionInputField", "Sunny day, \"best\" ever"),
        ("languageInputField", "en"),
        ("minimumAgeInputField", "12"),
        ("passwordInputField", "s3cret"),
        ("hashtagsInputField", "#alps, #snow"),
        ("timeInputField", "10:00, noon"),
        ("mainGalleryURLInputField", "https://example.org/alps.zip"),
        ("mainGalleryMirror1URLInputField", "https://m1.example.org/a,b.zip"),
        ("thumb1URLInputField", "https://example.org/t1.jpg?s=1,2"),
        ("thumb2Mirror1URLInputField", "https://m1.example.org/t2,b.jpg"),
        ("thumb2Mirror2URLInputField", "https://m2.example.org/t2,c.jpg"),
        ("thumb3URLInputField", "https://example.org/t3.jpg"),
        ("md5HashInputField", "abc123"),
        ("thumb16_9URLInputField", "https://example.org/wide,1.jpg"),
        ("shortTitleInputField", "Alps"),
        ("icon1Dropdown", "VR180"),
        ("icon2Dropdown", "None"),
        ("icon3Dropdown", "2D"),
    };

    public CsvVariantsTests()
    {
        Environment.SetEnvironmentVariable("IXVATIX_ROOT", Path.Combine(dir, "root"));
        Player.Reset();
        MainScene.Build();
        Player.Frame();
        Player.Answers.Enqueue(Path.Combine(dir, "Alps.ixvatixGallery"));
        Player.Execute("click RequestNewProject");
        Player.Execute("wait 0.2");
    }

    public void Dispose()
    {
        Player.Reset();
        Environment.SetEnvironmentVariable("IXVATIX_ROOT", saved);
        Directory.Delete(dir, true);
    }

    static string Text(string field) => Player.Find(field).GetComponent<TMP_InputField>()?.text
        ?? Player.Find(field).GetComponent<TMP_Dropdown>().options[Player.Find(field).GetComponent<TMP_Dropdown>().value].text;

    // No export variant could be mended in a few lines (each row line has a garbled separator), so only the import variants are here.
    [Fact]
    public void MendedImportVariantsFillTheFormFromTheDataRowLikeImportCsv()
    {
        Player.Execute("click buttonPlus");
        Player.Execute("click buttonPlus");
        foreach (var (field, value) in Typed)
        {
            Player.Execute("set " + field + " " + value);
        }
        Player.Execute("click ExportCsv");
        Assert.True(File.Exists(Path.Combine(dir, "Alps", "Alps.csv")));

        foreach (string import in new[] { "ImportCSV", "LoadProjectFields" })
        {
            foreach (var (field, _) in Typed)
            {
                Player.Execute("set " + field + " " + (field.EndsWith("Dropdown") ? "3D" : "x"));
            }
            Player.Execute("click " + import);
            foreach (var (field, value) in Typed)
            {
                Assert.Equal((import, field, value), (import, field, Text(field)));
            }
        }
    }
}
