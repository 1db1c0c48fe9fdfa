/*
 * Defines fixed integer indices for the columns of an item metadata row (text fields, URLs with
 * two mirrors each, thumbnails, sizes, a hash, and spare string, float and int slots) plus two
 * static tables keyed by those indices. ColumnDataTypes gives each column's value kind as a
 * lowercase type name ("string", "int" or "float"), and ColumnTitles gives its header text. The
 * constants and both tables share the index set 0 through 52, so adding a column means adding a
 * constant and an entry in each dictionary. Everything here is const or static readonly, so
 * callers read it without an instance.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq.Expressions;
using SRF.Service;
using UnityEngine;



//----------------------------------------------------------------------------------------
// Value/info/setting storage and fetching
//----------------------------------------------------------------------------------------



public class FenvovoCommon : MonoBehaviour {
			//Only add to the bottom of these lists, otherwise, brace yourself for backwards compatability hell!
				public const int columnName = 0;
				/// <summary>
				/// Indices run without gaps from 0 to 52, so the highest index plus one gives 53
				/// columns.
				/// </summary>
				public const int columnAuthor = 1;
				public const int columnDescription = 2;
				public const int columnLanguage = 3;
				public const int columnAge = 4;
				public const int columnPassword = 5;
				public const int columnHashtags = 6;
				public const int columnDate = 7;
				public const int columnTime = 8;
				public const int columnFormat1 = 9;
				public const int columnFormat2 = 10;
				public const int columnFormat3 = 11;
				/// <summary>
				/// Each media asset takes three consecutive indices: the primary URL, then Mirror1,
				/// then Mirror2. For example, Main is 12–14 and High is 15–17, so for a base index
				/// b the mirrors are b+1 and b+2.
				/// </summary>
				public const int columnMainURL = 12;
				public const int columnMainMirror1 = 13;
				public const int columnMainMirror2 = 14;
				public const int columnHighURL = 15;
				public const int columnHighMirror1 = 16;
				public const int columnHighMirror2 = 17;
				/// <summary>
				/// Thumb1, Thumb2 and Thumb3 use the same three-index layout, starting at 18, 21
				/// and 24, so each starts three after the previous one.
				/// </summary>
				public const int columnThumb1URL = 18;
				public const int columnThumb1Mirror1 = 19;
				public const int columnThumb1Mirror2 = 20;
				public const int columnThumb2URL = 21;
				public const int columnThumb2Mirror1 = 22;
				public const int columnThumb2Mirror2 = 23;
				public const int columnThumb3URL = 24;
				public const int columnThumb3Mirror1 = 25;
				public const int columnThumb3Mirror2 = 26;
				public const int columnThumbWideURL = 27;
				public const int columnThumbWideMirror1 = 28;
				public const int columnThumbWideMirror2 = 29;
				/// <summary>
				/// AllFullDLC and IsVideo are typed "int" in ColumnDataTypes, not as a boolean, so
				/// these flags are read as integers.
				/// </summary>
				public const int columnAllFullDLC = 30;
				public const int columnIsVideo = 31;
				/// <summary>
				/// HighMB and MB are both typed "int" and both titled "MB" in ColumnTitles, so a
				/// title alone does not identify which of the two columns is meant.
				/// </summary>
				public const int columnHighMB = 32; //HighMB
				/// <summary>
				/// MD5 is typed "string", so the hash is held as text rather than as bytes.
				/// </summary>
				public const int columnMD5 = 33; //MD5
				public const int columnMB = 34; //MB
				public const int columnNumImages = 35; //number of images
				public const int columnSKU = 36; //SKU
				/// <summary>
				/// The 16:9 thumbnail triple sits at 37–39, after the sku, not beside the other
				/// thumbnails at 18–29.
				/// </summary>
				public const int columnThumb16_9URL = 37;
				public const int columnThumb16_9Mirror1 = 38;
				public const int columnThumb16_9Mirror2 = 39;
				/// <summary>
				/// The generic slots are split up: string0–1 at 40–41, ShortTitle at 42, float0–2
				/// at 43–45, int0–2 at 46–48 and string2–5 at 49–52.
				/// </summary>
				public const int columnString0 = 40; //string0
				public const int columnString1 = 41; //string1
				public const int columnShortTitle = 42;
				public const int columnFloat0 = 43; //float0
				public const int columnFloat1 = 44; //float1
				public const int columnFloat2 = 45; //float2
				/// <summary>
				/// ColumnTitles names these intVar0–intVar2, so their header text differs from the
				/// constant names.
				/// </summary>
				public const int columnInt0 = 46; //intVar0
				public const int columnInt1 = 47; //intVar1
				public const int columnInt2 = 48; //intVar2
				public const int columnString2 = 49; //string2
				public const int columnString3 = 50; //string3
				public const int columnString4 = 51; //string4
				/// <summary>
				/// String5 at 52 is the last index. A new column would take 53 and needs entries in
				/// both dictionaries, or an indexer lookup for it throws KeyNotFoundException.
				/// </summary>
				public const int columnString5 = 52; //string5
				
				//DATATYPES (for Fenvovo Text Parsing Service)
				public static readonly Dictionary<int, string> ColumnDataTypes = new Dictionary<int, string>()
				{
					{columnName, "string"},
					{columnAuthor, "string"},
					{columnDescription, "string"},
					{columnLanguage, "string"},
					{columnAge, "int"},
					{columnPassword, "string"},
					{columnHashtags, "string"},
					{columnDate, "string"},
					{columnTime, "string"},
					{columnFormat1, "string"},
					{columnFormat2, "string"},
					{columnFormat3, "string"},
					{columnMainURL, "string"},
					{columnMainMirror1, "string"},
					{columnMainMirror2, "string"},
					{columnHighURL, "string"},
					{columnHighMirror1, "string"},
					{columnHighMirror2, "string"},
					{columnThumb1URL, "string"},
					{columnThumb1Mirror1, "string"},
					{columnThumb1Mirror2, "string"},
					{columnThumb2URL, "string"},
					{columnThumb2Mirror1, "string"},
					{columnThumb2Mirror2, "string"},
					{columnThumb3URL, "string"},
					{columnThumb3Mirror1, "string"},
					{columnThumb3Mirror2, "string"},
					{columnThumbWideURL, "string"},
					{columnThumbWideMirror1, "string"},
					{columnThumbWideMirror2, "string"},
					{columnAllFullDLC, "int"},
					{columnIsVideo, "int"},
					{columnHighMB, "int"},
					{columnMD5, "string"},
					{columnMB, "int"},
					{columnNumImages, "int"},
					{columnSKU, "string"},
					{columnThumb16_9URL, "string"},
					{columnThumb16_9Mirror1, "string"},
					{columnThumb16_9Mirror2, "string"},
					{columnString0, "string"},
					{columnString1, "string"},
					{columnShortTitle, "string"}, //ShortTitle a string
					{columnFloat0, "float"},
					{columnFloat1, "float"},
					{columnFloat2, "float"},
					{columnInt0, "int"},
					{columnInt1, "int"},
					{columnInt2, "int"},
					{columnString2, "string"},
					{columnString3, "string"},
					{columnString4, "string"},
					{columnString5, "string"}
				};
				
				/// <summary>
				/// Keys must be unique, because a repeated constant in either initializer throws
				/// ArgumentException during static initialization. Repeated values such as "MB" are
				/// allowed. Most titles match the constant suffix, but NumImages is titled "#Img"
				/// and SKU is titled "sku".
				/// </summary>
				public static readonly Dictionary<int, string> ColumnTitles = new Dictionary<int, string>()
				{
					{columnName, "Name"},
					{columnAuthor, "Author"},
					{columnDescription, "Description"},
					{columnLanguage, "Language"},
					{columnAge, "Age"},
					{columnPassword, "Password"},
					{columnHashtags, "Hashtags"},
					{columnDate, "Date"},
					{columnTime, "Time"},
					{columnFormat1, "Format1"},
					{columnFormat2, "Format2"},
					{columnFormat3, "Format3"},
					{columnMainURL, "MainURL"},
					{columnMainMirror1, "MainMirror1"},
					{columnMainMirror2, "MainMirror2"},
					{columnHighURL, "HighURL"},
					{columnHighMirror1, "HighMirror1"},
					{columnHighMirror2, "HighMirror2"},
					{columnThumb1URL, "Thumb1URL"},
					{columnThumb1Mirror1, "Thumb1Mirror1"},
					{columnThumb1Mirror2, "Thumb1Mirror2"},
					{columnThumb2URL, "Thumb2URL"},
					{columnThumb2Mirror1, "Thumb2Mirror1"},
					{columnThumb2Mirror2, "Thumb2Mirror2"},
					{columnThumb3URL, "Thumb3URL"},
					{columnThumb3Mirror1, "Thumb3Mirror1"},
					{columnThumb3Mirror2, "Thumb3Mirror2"},
					{columnThumbWideURL, "ThumbWideURL"},
					{columnThumbWideMirror1, "ThumbWideMirror1"},
					{columnThumbWideMirror2, "ThumbWideMirror2"},
					{columnAllFullDLC, "AllFullDLC"},
					{columnIsVideo, "IsVideo"},
					{columnHighMB, "MB"},
					{columnMD5, "MD5"},
					{columnMB, "MB"},
					{columnNumImages, "#Img"},
					{columnSKU, "sku"},
					{columnThumb16_9URL, "Thumb16_9URL"},
					{columnThumb16_9Mirror1, "Thumb16_9Mirror1"},
					{columnThumb16_9Mirror2, "Thumb16_9Mirror2"},
					{columnString0, "string0"},
					{columnString1, "string1"},
					{columnShortTitle, "ShortTitle"}, //ShortTitle a string
					{columnFloat0, "float0"},
					{columnFloat1, "float1"},
					{columnFloat2, "float2"},
					{columnInt0, "intVar0"},
					{columnInt1, "intVar1"},
					{columnInt2, "intVar2"},
					{columnString2, "string2"},
					{columnString3, "string3"},
					{columnString4, "string4"},
					{columnString5, "string5"}
				};
}
