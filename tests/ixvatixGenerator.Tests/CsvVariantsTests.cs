using System;
using System.IO;
using UnityEngine;
using Xunit;
using static SceneEnv;

public class CsvVariantsTests : IDisposable
{
    readonly SceneEnv env = new SceneEnv().Start(1);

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
        env.NewProject("Alps");
    }

    public void Dispose() => env.Dispose();

    // No export variant could be mended in a few lines (each row line has a garbled separator), so only the import variants are here.
    [Fact]
    public void MendedImportVariantsFillTheFormFromTheDataRowLikeImportCsv()
    {
        FillForm(Typed);
        Player.Execute("click ExportCsv");
        Assert.True(File.Exists(Path.Combine(env.Dir, "Alps", "Alps.csv")));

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
