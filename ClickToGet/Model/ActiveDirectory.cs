/*
 * Answers whether a user belongs to one Active Directory group and caches the answer for ten
 * minutes. IsMemberOf queries the domain through GetGroups only when the cache has expired. If the
 * query fails, it keeps the previous answer, which is false before any success.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;

namespace ClickToGet.Model
{
    class ActiveDirectory
    {
        /// <summary>
        /// Starts at DateTime.MinValue, so the first call always queries the domain.
        /// </summary>
        DateTime lastRequest;

        private bool result;
        private string groupName;

        public ActiveDirectory(string groupName)
        {
            this.groupName = groupName;
        }

        public bool IsMemberOf(string userName)
        {
            // After a success at time T, every call up to T + 10 minutes reuses result without
            // contacting the domain.
            if (DateTime.Now > lastRequest + new TimeSpan(0, 10, 0))
            {
                try
                {
                    // An exact match on SamAccountName using List.Contains.
                    result = GetGroups(userName).Contains(groupName);
                    // Stamped only on success, so a failed query is retried on the next call.
                    lastRequest = DateTime.Now;
                }
                catch (Exception) // ERREUR ACCÈS AD
                {
                }
            }
            return result;
        }

        private List<string> GetGroups(string userName)
        {
            List<string> result = new List<string>();

            using (PrincipalContext oPrincipalContext = new PrincipalContext(ContextType.Domain, Environment.UserDomainName))
            {
                using (PrincipalSearchResult<Principal> oPrincipalSearchResult = UserPrincipal.FindByIdentity(oPrincipalContext, userName).GetGroups())
                {
                    oPrincipalSearchResult.ToList().ForEach(sr => result.Add(sr.SamAccountName));
                }
            }
            return result;
        }
    }
}
