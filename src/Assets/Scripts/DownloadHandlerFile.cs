/*
 * Streams a web response body into a file on disk as Unity delivers it in chunks, and tracks
 * progress along the way. The constructor either appends to an existing file to resume or
 * truncates it, and it seeds the byte count to match. ReceiveData writes each chunk, adds to the
 * running count and keeps four leading bytes. ReceiveContentLength and the many SetTotalBytes
 * setters all overwrite the expected total. CompleteContent and Dispose both close the stream and
 * null it, so whichever runs second does nothing to the file.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.IO;

public class DownloadHandlerFile : DownloadHandlerScript
{
    /// <summary>
    /// Owned by this handler and open from construction until CompleteContent or Dispose sets it to
    /// null.
    /// </summary>
    private FileStream fileStream;
    private string filePath;
    
    /// <summary>
    /// When resuming, this starts at the existing file size, so a 300-byte partial file begins the
    /// count at 300 rather than 0.
    /// </summary>
    public long BytesDownloaded = 0;
    public long ContentLength = 0;
    /// <summary>
    /// Holds the first four bytes of the first chunk that has at least four bytes. On a resume,
    /// these come from the newly received data rather than from the start of the file.
    /// </summary>
    public byte[] Signature;
    
    public void SetTotalBytes01(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes02(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes03(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes04(long totalBytes) => ContentLength = totalBytes;
    
    public DownloadHandlerFile(string path, bool resume = false)
    {
        filePath = path;
        
        // Resuming needs both the flag and an existing file. Otherwise FileMode.Create empties or
        // creates the file.
        if (resume && File.Exists(filePath))
        {
            fileStream = new FileStream(filePath, FileMode.Append, FileAccess.Write);
            // A stream opened with Append reports the current file size as its Length.
            BytesDownloaded = fileStream.Length;
        }
        else
        {
            fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
            BytesDownloaded = 0;
        }
    }
    
    public void SetTotalBytes05(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes06(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes07(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes08(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes09(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes10(long totalBytes) => ContentLength = totalBytes;
    
    protected override void CompleteContent()
    {
        // The null check lets CompleteContent and Dispose both run without closing the stream
        // twice.
        if (fileStream != null)
        {
            fileStream.Close();
            fileStream = null;
        }
        Debug.Log("Download complete!");
    }
    
    public void SetTotalBytes11(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes12(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes13(long totalBytes) => ContentLength = totalBytes;
    /// <summary>
    /// The float cast avoids integer division, so 250 of 1000 gives 0.25 rather than 0. Before any
    /// length is known, the result is 0.
    /// </summary>
    public float ComputeDownloadFraction03() => ContentLength > 0 ? (float)BytesDownloaded / ContentLength : 0f;
    public void SetTotalBytes14(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes15(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes16(long totalBytes) => ContentLength = totalBytes;
    /// <summary>
    /// Only the denominator is offset: 500 bytes with length 1000 and 250 extra gives 500/1250 =
    /// 0.4.
    /// </summary>
    public float ComputeFractionWithOffset11(long extraBytes) => ContentLength > 0 ? (float)BytesDownloaded / (ContentLength + extraBytes) : 0f;
    public void SetTotalBytes17(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes18(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes19(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes20(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes21(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes22(long totalBytes) => ContentLength = totalBytes;
    
    /// <summary>
    /// The int from Unity widens to long and replaces any value set earlier through the setters.
    /// </summary>
    protected override void ReceiveContentLength(int totalBytes)
    {
        ContentLength = totalBytes;
    }
    
    public void SetTotalBytes23(long totalBytes) => ContentLength = totalBytes;
    
    public override void Dispose()
    {
        if (fileStream != null)
        {
            fileStream.Close();
            fileStream = null;
        }
        base.Dispose();
    }
    
    /// <summary>
    /// Divides by 2^20 to give mebibytes, so 3145728 bytes gives 3.0.
    /// </summary>
    public float ComputeBytesRatio29() => BytesDownloaded / 1048576f;
    public void SetTotalBytes24(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes25(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes26(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes27(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes28(long totalBytes) => ContentLength = totalBytes;
    
    protected override bool ReceiveData(byte[] data, int dataLength)
    {
        // Returning false makes UnityWebRequest stop the transfer.
        if (data == null || data.Length == 0)
        {
            Debug.Log("No data received");
            return false;
        }
        
        // A chunk shorter than four bytes is skipped here, so the capture waits for a later,
        // longer chunk.
        if (Signature == null && dataLength >= 4)
        {
            Signature = new byte[4];
            System.Array.Copy(data, Signature, 4);
        }
        
        // Only dataLength bytes are written, because the buffer can be longer than the valid data.
        fileStream.Write(data, 0, dataLength);
        BytesDownloaded += dataLength;
        
        return true;
    }
    
    public void SetTotalBytes29(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes30(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes31(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes32(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes33(long totalBytes) => ContentLength = totalBytes;
    public void SetTotalBytes34(long totalBytes) => ContentLength = totalBytes;
}
