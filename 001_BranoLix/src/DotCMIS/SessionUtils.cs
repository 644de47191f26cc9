/*
 * Opens DotCMIS sessions over the AtomPub binding with NTLM authentication and maps creation
 * failures onto application exceptions. CreateSession applies process-wide TLS settings before
 * connecting. CheckConnection reuses CreateSession but lets raw exceptions through.
 * CreateOperationContext supplies the uncached context used for folder and policy lookups.
 */
using BranoLix.Exceptions;
using BranoLix.Resources;
using DotCMIS;
using DotCMIS.Client;
using DotCMIS.Client.Impl;
using DotCMIS.Exceptions;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace BranoLix.DotCMIS
{
    public class SessionUtils
    {
        private static readonly NLog.Logger ClassLogger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Both values are in milliseconds: 60000 allows one minute to connect, and 7200000 allows
        /// two hours for a read.
        /// </summary>
        private const string CONNECT_TIMEOUT = "60000";

        private const string READ_TIMEOUT = "7200000";

        /// <summary>
        /// ServicePointManager settings are global, so this restricts every HTTP connection in the
        /// process to TLS 1.2. A server certificate is accepted only when validation reports no
        /// policy errors.
        /// </summary>
        private static void SetSslParameters()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// With throwDortaRexException false, the original exception is rethrown. Otherwise
        /// CmisNotSupportedException becomes DortaRexCredentialsException, and anything not already
        /// a DortaRexGeneralException is wrapped in one.
        /// </summary>
        public static ISession CreateSession(Uri atomPubUrl, string user, string password, string repositoryId, bool throwDortaRexException = true)
        {
            ISession session; 
            Dictionary<string, string> propertiesToCreateSession = GetPropertiesToCreateSession(atomPubUrl, user, password, repositoryId);
            SetSslParameters();
            try
            {
                session = SessionFactory.NewInstance().CreateSession(propertiesToCreateSession);
            }
            catch (Exception ex)
            {
                if (!throwDortaRexException) throw;
                if (ex is DortaRexGeneralException) throw;
                if (ex is CmisNotSupportedException)
                {
                    throw new DortaRexCredentialsException(ex);
                }
                throw new DortaRexGeneralException(ex);
            }
            ClassLogger.Trace(LogMessages.SessionCreated, user, atomPubUrl.AbsoluteUri);
            return session;
        }

        public static void CheckConnection(Uri atomPubUrl, string user, string password, string repositoryId)
        {
            CreateSession(atomPubUrl, user, password, repositoryId, false);
        }

        public static Dictionary<string, string> GetPropertiesToCreateSession(Uri atomPubUrl, string user, string password, string repositoryId)
        {
            return new Dictionary<string, string>(7)
            {
                {SessionParameter.BindingType, BindingType.AtomPub},
                {SessionParameter.ConnectTimeout, CONNECT_TIMEOUT},
                {SessionParameter.ReadTimeout, READ_TIMEOUT},

                {SessionParameter.AtomPubUrl, atomPubUrl.AbsoluteUri},
                {SessionParameter.User, user},
                {SessionParameter.Password, password},
                {SessionParameter.RepositoryId, repositoryId},

                {SessionParameter.AuthenticationProviderClass, "DotCMIS.Binding.NtlmAuthenticationProvider"}
            };
        }

        /// <summary>
        /// Disabling the cache sends lookups made with this context to the server, so existence
        /// checks see objects created after the session opened.
        /// </summary>
        public static IOperationContext CreateOperationContext(ISession session){
            IOperationContext operationContext = session.CreateOperationContext();
            operationContext.CacheEnabled = false;
            return operationContext;
        }
    }
}
