/*
 * Moves one project's metadata between the editor's input fields and a CSV file stored in a folder
 * that sits beside the project file and is named after it. ExportCsv writes the fields as one
 * comma-separated row. The row goes either into a fresh file that starts with header lines or,
 * when an existing CSV was chosen through setExistingCSVFileToAppend, into a copy of that file
 * with the row placed right after its two header lines. ImportCSV reads the same project CSV back
 * with SplitCsvRecords and fills the inputs from its third record. Both methods build the path the
 * same way from projectManager.projectFileNameAndPath, so a project saved as C:/p/Show.proj maps
 * to C:/p/Show/Show.csv for each.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.IO;
using System.Linq;
using Crosstales.FB;

public partial class CsvManager : MonoBehaviour
{
    /// <summary>
    /// Builds the CSV path from the saved project path, chooses create or append mode, then writes
    /// one data row; failures inside the try blocks are logged with Debug.Log rather than thrown to
    /// the caller.
    /// </summary>
    public void ExportCsv()
    {
        // Step 1: Get the current project file name and path
        if (string.IsNullOrEmpty(projectManager.projectFileNameAndPath))
        {
            // Without a saved path there is no folder to build, so the call stops before touching
            // the disk.
            Debug.Log("ExportCsv: save project first as otherwise there is no project folder to export to!");
            return;
        }

        Debug.Log("ExportCsv to project folder: " + projectManager.projectFileNameAndPath);

        // Step 2: Extract folder path and project file name
        string projectFolder = Path.GetDirectoryName(projectManager.projectFileNameAndPath); // Gets only the folder path
        string projectFileName = Path.GetFileNameWithoutExtension(projectManager.projectFileNameAndPath); // Gets only the file name

        // Construct the new directory path: Parent directory path + project file name
        string newDirectoryPath = projectFolder + "/" + projectFileName;
        // For C:\p\Show.proj this gives C:/p/Show, with the backslashes from GetDirectoryName
        // turned into forward slashes.
        newDirectoryPath = newDirectoryPath.Replace("\\", "/"); // Ensure consistent path separators

        // Step 3: Create the directory if it doesn't exist
        if (!FileHelper.createFolderIfItDoesNotExist(newDirectoryPath))
        {
            // When FileHelper reports false, the export ends here and no file is written.
            Debug.Log("ExportCsv: was not able to create the folder: " + newDirectoryPath);
            return;
        }

        // Calculate the new file path
        string newFileNameAndPath = newDirectoryPath + "/" + projectFileName + ".csv";

        try
        {
            string textToWrite = string.Empty;
            bool append = false;

            string appendFilename = inputFieldAppendCSV.text;

            // Step 4: Check if the append directory path is not empty and exists
            if (!string.IsNullOrEmpty(inputFieldAppendCSV.text) && File.Exists(inputFieldAppendCSV.text))
            {
                // A path that does not exist falls back to create mode, so a mistyped path
                // produces a fresh file with headers instead of an append.
                append = true;
            }

            // Step 5: If appending, don't write header line. Instead get existing file and parse

            if (append == false)
            {
                // set the header values line to textToWrite
                AppendColumnNamesAndTypes(ref textToWrite);
            }

            // Step : Populate each field
            textToWrite += QuoteIfContainsComma(nameInputField.text) + ",";
            // Starting with the name field, the order of these appends is the column order of the
            // row, and it must agree with the FenvovoCommon column indices that ImportCSV reads;
            // each field is followed by a comma, so the row ends with a trailing comma before its
            // newline.
            textToWrite += QuoteIfContainsComma(authorInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(descriptionInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(languageInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(minimumAgeInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(passwordInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(hashtagsInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(dateInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(timeInputField.text) + ",";
            // The dropdowns store the visible option text, not the index, which is why ImportCSV
            // sets them through text matching; an empty options list makes this indexer throw, and
            // the outer catch logs it.
            textToWrite += QuoteIfContainsComma(icon1Dropdown.options[icon1Dropdown.value].text) + ",";
            textToWrite += QuoteIfContainsComma(icon2Dropdown.options[icon2Dropdown.value].text) + ",";
            textToWrite += QuoteIfContainsComma(icon3Dropdown.options[icon3Dropdown.value].text) + ",";
            textToWrite += QuoteIfContainsComma(mainGalleryURLInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(mainGalleryMirror1URLInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(mainGalleryMirror2URLInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(highGalleryURLInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(highGalleryMirror1URLInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(highGalleryMirror2URLInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(thumb1URLInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(thumb1Mirror1URLInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(thumb1Mirror2URLInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(thumb2URLInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(thumb2Mirror1URLInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(thumb2Mirror2URLInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(thumb3URLInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(thumb3Mirror1URLInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(thumb3Mirror2URLInputField.text) + ",";
            // Bare commas hold columns this form does not fill, so the later fields keep their
            // positions; removing or adding one shifts every field after it.
            textToWrite += ",";
            textToWrite += ",";
            textToWrite += ",";
            textToWrite += ",";
            textToWrite += ",";
            textToWrite += ",";
            textToWrite += QuoteIfContainsComma(md5HashInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(fileSizeInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(numberOfImagesInputField.text) + ",";
            textToWrite += ",";
            textToWrite += QuoteIfContainsComma(thumb16_9URLInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(thumb16_9Mirror1URLInputField.text) + ",";
            textToWrite += QuoteIfContainsComma(thumb16_9Mirror2URLInputField.text) + ",";
            textToWrite += ",";
            textToWrite += ",";
            textToWrite += QuoteIfContainsComma(shortTitleInputField.text) + ",";
            // These ten empty columns pad the row after the short title; the row holds 53 commas
            // in all, so splitting it gives 54 fields, the last one empty.
            textToWrite += ",";
            textToWrite += ",";
            textToWrite += ",";
            textToWrite += ",";
            textToWrite += ",";
            textToWrite += ",";
            textToWrite += ",";
            textToWrite += ",";
            textToWrite += ",";
            textToWrite += ",";
            // The row ends with a newline so that, in append mode, the older rows joined after it
            // start on their own line.
            textToWrite += "\n";

            int n;

            if (append == false)
            {
                // Check the length of the file path
                if (newFileNameAndPath.Length >= 260 && !newFileNameAndPath.StartsWith(@"\\?\"))
                {
                    n = newFileNameAndPath.Length;
                    newFileNameAndPath = @"\\?\" + newFileNameAndPath;
                    Debug.Log("ExportCsv. Changed fileName due to length (" + n + "): " + newFileNameAndPath);
                }
                try
                {
                    // FileMode.Create truncates an existing project CSV, so each export replaces
                    // the previous file; FileShare.ReadWrite lets other handles read or write the
                    // file while it is open here.
                    using (FileStream fileStream = new FileStream(newFileNameAndPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    using (StreamWriter textWriter = new StreamWriter(fileStream))
                    {
                        textWriter.Write(textToWrite);
                    }
                }

                catch (System.Exception e)
                {
                    // The error is only logged, and the call returns normally with nothing
                    // written.
                    Debug.Log("ExportCsv. Exception for " + newFileNameAndPath + " " + e.Message);
                }
            }
            else
            {
                // Check the length of the file path
                // Append mode
                string appendFilePath = appendFilename; // Path to the CSV file to append
                // The same long-path rule as above, applied to the chosen source file, which this
                // branch only reads.
                if (appendFilePath.Length >= 260 && !appendFilePath.StartsWith(@"\\?\"))
                {
                    n = appendFilePath.Length;
                    appendFilePath = @"\\?\" + appendFilePath;
                    Debug.Log("ExportCsv. Changed appendFilename due to length (" + n + "): " + appendFilePath);
                }
                // Step 4a: Read the existing file in the append directory
                string[] headerLines;
                try
                {
                    using (FileStream fileStream = new FileStream(appendFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (StreamReader reader = new StreamReader(fileStream))
                    {
                        // Splitting on "\n" alone leaves any "\r" at the line ends in place, and
                        // the rejoin below restores the same separators, so existing CRLF lines
                        // keep their endings.
                        headerLines = reader.ReadToEnd().Split(new[] { "\n" }, System.StringSplitOptions.None);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.Log("ExportCsv. Error reading file " + appendFilePath + " : " + e.Message);
                    // A read failure ends the export before any file is created.
                    return;
                }

                // Retain the first two lines (headers)
                if (headerLines.Length < 2)
                {
                    // A file that splits into fewer than two pieces has no second line; a single
                    // line that ends in "\n" still splits into two pieces and passes.
                    Debug.Log("ExportCsv. The existing CSV file to append does not contain header lines: " + appendFilePath);
                    return;
                }

                // Example: "H1\nH2\nr1\nr2" gives the headers H1 and H2 and newContent "H1\nH2\n"
                // + new row + "r1\nr2", so the new row lands as the third line, the record
                // ImportCSV reads.
                var headers = headerLines.Take(2).ToArray();
                var newContent = string.Join("\n", headers) + "\n"; // Retain headers
                newContent += textToWrite; // Add the new data row
                newContent += string.Join("\n", headerLines.Skip(2)); // Add the rest of the content

                // Step 4c: Write the new content back to the file
                string filePath = newFileNameAndPath;
                // The merged content goes to the project CSV path, not to the chosen file, and the
                // long-path prefix is applied here because the create-mode prefixing above does
                // not run on this branch.
                if (filePath.Length >= 260 && !filePath.StartsWith(@"\\?\"))
                {
                    n = filePath.Length;
                    filePath = @"\\?\" + filePath;
                    Debug.Log("ExportCsv. Changed fileName due to length (" + n + "): " + filePath);
                }

                try
                {
                    // FileMode.Create replaces any earlier project CSV with the merged content.
                    using (FileStream appendFileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    using (StreamWriter appendTextWriter = new StreamWriter(appendFileStream))
                    {
                        appendTextWriter.Write(newContent);
                    }
                }
                catch (System.Exception e)
                {
                    // A write failure is only logged; the chosen source file is unchanged either
                    // way.
                    Debug.Log("ExportCsv. Error writing file " + filePath + " : " + e.Message);
                }

            }
        }

        catch (System.IO.IOException ex)
        {
            // Only exceptions that the inner try blocks did not handle reach these handlers, and
            // each one only logs.
            Debug.Log("ExportCsv. IOException for " + newFileNameAndPath + " " + ex.Message);
        }

        catch (System.UnauthorizedAccessException ex)
        {
            Debug.Log("ExportCsv. UnauthorizedAccessException for " + newFileNameAndPath + " " + ex.Message);
        }

        catch (System.Exception e)
        {
            // An ArgumentOutOfRangeException from a dropdown with no options ends up here.
            Debug.Log("ExportCsv. Exception for " + newFileNameAndPath + " " + e.Message);
        }
    }

    /// <summary>
    /// Reads the project CSV from the path ExportCsv writes to and loads its third record into the
    /// inputs; on a read error or a short record it logs and returns with the inputs unchanged.
    /// </summary>
    public void ImportCSV()
    {
        Debug.Log("ImportCSV from project folder");


        // Step 2: Extract folder path and project file name
        string projectFolder = Path.GetDirectoryName(projectManager.projectFileNameAndPath); // Gets only the folder path
        string projectFileName = Path.GetFileNameWithoutExtension(projectManager.projectFileNameAndPath); // Gets only the file name

        // Construct the new directory path: Parent directory path + project file name
        string newDirectoryPath = projectFolder + "/" + projectFileName;
        newDirectoryPath = newDirectoryPath.Replace("\\", "/"); // Ensure consistent path separators

        string newFileNameAndPath = newDirectoryPath + "/" + projectFileName + ".csv";

        string textFromRead = string.Empty;

        string csvFilePath = newFileNameAndPath;
        if (csvFilePath.Length >= 260 && !csvFilePath.StartsWith(@"\\?\"))
        {
            int n = csvFilePath.Length;
            csvFilePath = @"\\?\" + csvFilePath;
            Debug.Log("ImportCSV. Changed csvFilePath due to length (" + n + "): " + csvFilePath);
        }


        try
        {
            // The file is opened read-only with FileShare.ReadWrite, so it can still be read while
            // another handle has it open for writing.
            using (FileStream fileStream = new FileStream(csvFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader textReader = new StreamReader(fileStream))
            {
                textFromRead = textReader.ReadToEnd();
            }
        }

        catch (System.Exception e)
        {
            Debug.Log("ImportCSV. Exception for " + csvFilePath + " " + e.Message);
            return;
        }

        // Trim removes the trailing newline every export leaves, which would otherwise add an
        // empty record at the end.
        string data = textFromRead.Trim();

        System.Collections.Generic.List<string[]> records = SplitCsvRecords(data);
        // Records 0 and 1 are the header lines, so index 2 is the first data row; fewer than three
        // records gives an empty array, which fails the check below.
        string[] wordsInLine = records.Count > 2 ? records[2] : new string[0];

        // Returning before any assignment leaves all inputs as they were; this check protects the
        // indexing below only while every FenvovoCommon column index is below ColumnLimit.
        if (wordsInLine.Length < ColumnLimit)
        {
            Debug.Log("ImportCSV. ERROR!! wordsInLine.Length: " + wordsInLine.Length + " < expectedWordsInLine " + ColumnLimit);
            return;
        }

        // Fields come from SplitCsvRecords with their quotes still in place, so each one passes
        // through UnquoteField before it is shown.
        nameInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnName]);
        authorInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnAuthor]);
        descriptionInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnDescription]);
        languageInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnLanguage]);
        minimumAgeInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnAge]);
        passwordInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnPassword]);
        hashtagsInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnHashtags]);
        dateInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnDate]);
        timeInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnTime]);
        // The dropdowns are set through SelectDropdownOptionMatching with the option text that
        // ExportCsv stored, not by index.
        SelectDropdownOptionMatching(icon1Dropdown, UnquoteField(wordsInLine[FenvovoCommon.columnFormat1]));
        SelectDropdownOptionMatching(icon2Dropdown, UnquoteField(wordsInLine[FenvovoCommon.columnFormat2]));
        SelectDropdownOptionMatching(icon3Dropdown, UnquoteField(wordsInLine[FenvovoCommon.columnFormat3]));
        mainGalleryURLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnMainURL]);
        mainGalleryMirror1URLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnMainMirror1]);
        mainGalleryMirror2URLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnMainMirror2]);
        highGalleryURLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnHighURL]);
        highGalleryMirror1URLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnHighMirror1]);
        highGalleryMirror2URLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnHighMirror2]);
        thumb1URLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnThumb1URL]);
        thumb1Mirror1URLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnThumb1Mirror1]);
        thumb1Mirror2URLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnThumb1Mirror2]);
        thumb2URLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnThumb2URL]);
        thumb2Mirror1URLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnThumb2Mirror1]);
        thumb2Mirror2URLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnThumb2Mirror2]);
        thumb3URLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnThumb3URL]);
        thumb3Mirror1URLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnThumb3Mirror1]);
        thumb3Mirror2URLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnThumb3Mirror2]);
        md5HashInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnMD5]);
        fileSizeInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnMB]);
        numberOfImagesInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnNumImages]);
        thumb16_9URLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnThumb16_9URL]);
        thumb16_9Mirror1URLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnThumb16_9Mirror1]);
        thumb16_9Mirror2URLInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnThumb16_9Mirror2]);
        shortTitleInputField.text = UnquoteField(wordsInLine[FenvovoCommon.columnShortTitle]);
    }

    // The records of a CSV text, split at commas and line ends outside double-quoted fields; each field as written, for UnquoteField.
    static System.Collections.Generic.List<string[]> SplitCsvRecords(string text)
    {
        // Walks the text once with a single flag: quoted is true while inside a field that began
        // with a double quote.
        var records = new System.Collections.Generic.List<string[]>();
        var fields = new System.Collections.Generic.List<string>();
        var field = new System.Text.StringBuilder();
        bool quoted = false;
        // CRLF becomes LF first, so a Windows line ending closes a record without leaving '\r' in
        // the last field.
        text = text.Replace("\r\n", "\n");
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                // Inside quotes, a '"' ends quoting unless another '"' follows it; such a pair is
                // an escaped quote.
                quoted = c != '"' || (i + 1 < text.Length && text[i + 1] == '"');
                field.Append(c);
                if (quoted && c == '"')
                {
                    // Both characters of a doubled quote are kept, and ++i skips the second;
                    // quoted being true here guarantees that text[i + 1] exists. Example: "a""b",x
                    // gives the field "a""b" with all its quotes, then x.
                    field.Append(text[++i]);
                }
            }
            else if (c == ',' || c == '\n')
            {
                // Commas and newlines split fields only outside quotes; inside quotes they stay in
                // the field.
                fields.Add(field.ToString());
                field.Clear();
                if (c == '\n')
                {
                    records.Add(fields.ToArray());
                    fields.Clear();
                }
            }
            else
            {
                // A quote opens quoting only as the first character of a field; a quote in the
                // middle of a field is kept as plain text.
                quoted = c == '"' && field.Length == 0;
                field.Append(c);
            }
        }
        // The last field and record are added even when the text is empty or ends with a newline,
        // so the result always holds at least one record.
        fields.Add(field.ToString());
        records.Add(fields.ToArray());
        return records;
    }

    /// <summary>
    /// Lets the user pick an existing CSV, filtered by CsvExtension; ExportCsv later reads that
    /// path from inputFieldAppendCSV to choose append mode, and an empty result leaves it in create
    /// mode.
    /// </summary>
    public void setExistingCSVFileToAppend()
    {
        inputFieldAppendCSV.text = FileBrowser.Instance.OpenSingleFile("Open file", "", "", new[] { CsvExtension });
    }
}
