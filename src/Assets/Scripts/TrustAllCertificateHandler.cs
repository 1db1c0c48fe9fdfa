/*
 * Accepts a server certificate only when a chain can be built for it under the default X509Chain
 * policy, and otherwise fails the request.
 */
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.Networking;

public class TrustAllCertificateHandler : CertificateHandler
{
    protected override bool ValidateCertificate(byte[] certificateData)
    {
        using (X509Certificate2 certificate = new X509Certificate2(certificateData))
        using (X509Chain chain = new X509Chain())
        {
            return chain.Build(certificate);
        }
    }
}
