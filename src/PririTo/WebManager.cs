/*
 * Runs web requests as coroutines on SupportBehavior.inst and hands the response text or the error
 * message to callbacks; it also provides a certificate-check callback for TLS validation. Nothing
 * is sent when SupportBehavior.inst is missing, and IsInited reports readiness by that same
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace PririTo
{
    public class WebManager : IWebManager
    {
        private Dictionary<UnityWebRequest, Coroutine> m_running = new Dictionary<UnityWebRequest, Coroutine>();

        public WebManager()
        {
        }

        public void Init()
        {
        }

        public bool CanSkip()
        {
            return true;
        }

        public bool IsInited()
        {
            return SupportBehavior.inst != null;
        }

        public void Dispose()
        {
            foreach (var kv in m_running)
            {
                if (SupportBehavior.inst != null && kv.Value != null)
                {
                    SupportBehavior.inst.StopCoroutine(kv.Value);
                }
                kv.Key.Dispose();
            }
            m_running.Clear();
        }

        public void SendWebRequest(string url, Action<string> cb, Action<string> errCb)
        {
            // Builds a GET for the URL; with no SupportBehavior.inst the request is never sent and
            // no callback runs.
            UnityWebRequest req = UnityWebRequest.Get(url);
            if (SupportBehavior.inst != null)
            {
                m_running[req] = SupportBehavior.inst.StartCoroutine(SendReq(req, cb, errCb));
            }
        }

        public void SendWebRequest(UnityWebRequest req, Action<string> cb, Action<string> errCb)
        {
            if (SupportBehavior.inst != null)
            {
                m_running[req] = SupportBehavior.inst.StartCoroutine(SendReq(req, cb, errCb));
            }
        }

        IEnumerator SendReq(UnityWebRequest req, Action<string> cb, Action<string> errCb)
        {
            yield return req.SendWebRequest();

            // Any error goes to errCb. Otherwise cb gets the body only for status 200, and other
            // codes call neither callback.
            try
            {
            if (req.error != null)
            {
                errCb(req.error);
            }
            else
            {
                if (req.responseCode == 200)
                {
                    cb(req.downloadHandler.text);
                }
            }
            }
            finally
            {
                m_running.Remove(req);
                req.Dispose();
            }

        }

        /// <summary>
        /// A host name mismatch is always rejected. For other policy errors, each chain status
        /// other than RevocationStatusUnknown triggers a rebuild with online revocation checks over
        /// the whole chain and a one-minute fetch timeout; the first failed rebuild returns false.
        /// If every status is RevocationStatusUnknown, the certificate passes.
        /// </summary>
        public bool RemoteCertificateValidationCallback(System.Object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            bool isValid = true;
            if ((sslPolicyErrors & System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch) != 0)
            {
                return false;
            }
            if (sslPolicyErrors != System.Net.Security.SslPolicyErrors.None)
            {
                for (int i = 0; i < chain.ChainStatus.Length; i++)
                {
                    if (chain.ChainStatus[i].Status != System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.RevocationStatusUnknown)
                    {
                        chain.ChainPolicy.RevocationFlag = System.Security.Cryptography.X509Certificates.X509RevocationFlag.EntireChain;
                        chain.ChainPolicy.RevocationMode = System.Security.Cryptography.X509Certificates.X509RevocationMode.Online;
                        chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                        chain.ChainPolicy.VerificationFlags = System.Security.Cryptography.X509Certificates.X509VerificationFlags.NoFlag;
                        // certificate is cast to X509Certificate2 because Build takes that type.
                        if (!chain.Build((System.Security.Cryptography.X509Certificates.X509Certificate2)certificate))
                        {
                            isValid = false;
                            break;
                        }
                    }
                }
            }
            return isValid;
        }
    }
}
