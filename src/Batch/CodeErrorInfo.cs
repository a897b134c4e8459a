using System;
using System.Collections.Generic;
using Batch.Internal;
using LitJson;

namespace Batch
{

    /// <summary>
    /// Information specific to a code error (type App)
    /// </summary>
    public class CodeErrorInfo
    {

        /// <summary>
        /// Initialize class
        /// </summary>
        public CodeErrorInfo()
        {
        }

        /// <summary>
        /// Initialize class
        /// </summary>
        /// <param name="type">The type of code error</param>
        /// <param name="MissingApplications">An optional list of missing application</param>
        public CodeErrorInfo(CodeErrorInfoType type, List<Application> MissingApplications = null)
        {
            Type = type;

            // Without a list, MissingApplications stays null rather than empty.
            if (MissingApplications != null)
            {
                this.MissingApplications = MissingApplications;
            }
        }

        /// <summary>
        /// The type code error received by the app
        /// </summary>
        public CodeErrorInfoType Type
        {
            get; protected set;
        }

        /// <summary>
        /// If IncompleteApp, the list of applications that the client campaign referenced in its "settings" key
        /// </summary>
        public List<Application> MissingApplications
        {
            get; protected set;
        }

        /// <summary>
        /// Wether or not the applicaiton has missing applications
        /// </summary>
        /// <returns>True if this app has missing apps</returns>
        public bool HasMissingApplications()
        {
            // A null list and an empty list are treated the same.
            return MissingApplications != null && MissingApplications.Count > 0;
        }
    }
}
