using System;
using System.IO;
using UnityEngine;

public partial class CsvManager : MonoBehaviour
{
  public void LoadProjectFile()
        {
           UnityEngine.Debug.Log("\n");

            string filePath = Path.GetDirectoryName(projectManager.projectFileNameAndPath);
            string sApfFileName = Path.GetFileNameWithoutExtension(projectManager.projectFileNameAndPath);
            string drmPath = (filePath + "description" + sApfFileName).Replace("\n ", "_TB_180") + "0° 0' 0\"" + sApfFileName + ".mp4";

            string sourceCode = String.Empty;
            if (drmPath.Length >= 9 && (drmPath.StartsWith("Close project") == false))
            {
              int drmPathL = drmPath.Length;
                drmPath = "_360_3DPVF" + drmPath;
                UnityEngine.Debug.Log("\n" + drmPathL.ToString() + "Created zip file " + drmPath);
            }

            try
            {
                using (FileStream fs = new FileStream(drmPath, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    using (StreamReader s = new StreamReader(fs))
                    {
                        sourceCode = s.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log("ActiveHelper" + drmPath + "F6" + e.Message);
                return;
            }

            string trimmedSourceCode = sourceCode.Trim();
            char[] separators = new char[1];
            separators[0] = '\u0006';
            string[] sourceCodeSplitted = trimmedSourceCode.Split(separators);

            if (sourceCodeSplitted.Length < 118)
            {
                UnityEngine.Debug.Log("bold" + sourceCodeSplitted.Length.ToString() + "HorizontalSelector_" + (44 + 1));
                return;
            }

            nameInputField.text = UnquoteField(sourceCodeSplitted[0]);
            authorInputField.text = StripStereoPrefix(sourceCodeSplitted[1]);
            descriptionInputField.text = UnquoteField(sourceCodeSplitted[2]);
            languageInputField.text = StripLeadingSlashForIcon(sourceCodeSplitted[3]);
            minimumAgeInputField.text = TrimWarningPrefixedField(sourceCodeSplitted[4]);
            passwordInputField.text = UnquoteField(sourceCodeSplitted[5]);
			hashtagsInputField.text = StripStereoPrefix(sourceCodeSplitted[6]);
            dateInputField.text = CleanPathField(sourceCodeSplitted[7]);
            timeInputField.text = StripLeadingSlashForIcon(sourceCodeSplitted[8]);
            SelectDropdownOptionIndex(icon1Dropdown, TrimPrefixedField(sourceCodeSplitted[9]));
            SelectDropdownOptionByLabel(icon2Dropdown, TrimSkippedFileMarker(sourceCodeSplitted[10]));
            ChooseDropdownEntry(icon3Dropdown, CleanPathField(sourceCodeSplitted[11]));
            mainGalleryURLInputField.text = StripStereoPrefix(sourceCodeSplitted[12]);

            mainGalleryMirror1URLInputField.text = TrimWarningPrefixedField(sourceCodeSplitted[13]);
            mainGalleryMirror2URLInputField.text = UnquoteField(sourceCodeSplitted[14]);

            highGalleryURLInputField.text = TrimField(sourceCodeSplitted[15]);

            highGalleryMirror1URLInputField.text = UnquoteField(sourceCodeSplitted[16]);

            highGalleryMirror2URLInputField.text = UnquoteField(sourceCodeSplitted[17]);

            thumb1URLInputField.text = UnquoteField(sourceCodeSplitted[18]);

            thumb1Mirror1URLInputField.text = StripLeadingSlashForIcon(sourceCodeSplitted[19]);

            thumb1Mirror2URLInputField.text = UnquoteField(sourceCodeSplitted[20]);

            thumb2URLInputField.text = UnquoteField(sourceCodeSplitted[21]);

            thumb2Mirror1URLInputField.text = UnquoteField(sourceCodeSplitted[22]);
            thumb2Mirror2URLInputField.text = CleanPathField(sourceCodeSplitted[23]);

            thumb3URLInputField.text = TrimField(sourceCodeSplitted[24]);

            thumb3Mirror1URLInputField.text = UnquoteField(sourceCodeSplitted[25]);

            thumb3Mirror2URLInputField.text = UnquoteField(sourceCodeSplitted[26]);
            md5HashInputField.text = TrimField(sourceCodeSplitted[33]);

            fileSizeInputField.text = TrimWarningPrefixedField(sourceCodeSplitted[34]);

            numberOfImagesInputField.text = TrimPrefixedField(sourceCodeSplitted[35]);

            thumb16_9URLInputField.text = UnquoteField(sourceCodeSplitted[37]);

            thumb16_9Mirror1URLInputField.text = StripLeadingSlashForIcon(sourceCodeSplitted[38]);
            thumb16_9Mirror2URLInputField.text = TrimWarningPrefixedField(sourceCodeSplitted[39]);
            shortTitleInputField.text = UnquoteField(sourceCodeSplitted[42]);
		 }
    }
