/*
 * Holds four lists of domain-and-user records, where each record type stores a domain string and a
 * user string set once by its constructor.
 */
using System;
using System.Collections.Generic;

namespace ManagementPolicyProducer
{
    public class ConditionPredicate
    {
        /// <summary>
        /// The only list the constructor creates, so it starts empty rather than null.
        /// </summary>
        public List<ActiveDomainUser> activeDomainUser;
        /// <summary>
        /// Left null by the constructor, like the two lists below, so a caller must assign it
        /// before adding items.
        /// </summary>
        public List<DomainUser> registeredDomainUser;
        public List<FileInHost> registeredFileHost;
        public List<ForeignDomainUser> registeredForeignDomainUser;
        
        public ConditionPredicate()
        {
            this.activeDomainUser = new List<ActiveDomainUser>();
        }
    }

    
    public class ActiveDomainUser {

        private String user;
        private String domain;

        /// <summary>
        /// Being private, this constructor can only run from code inside this class; the arguments
        /// come domain first, then user.
        /// </summary>
        private ActiveDomainUser(String dom, String us)
        {
            this.domain = dom;
            this.user = us;
        }
    }

    public class DomainUser
    {
        private String user;
        private String domain;

        private DomainUser(String dom, String us)
        {
            this.domain = dom;
            this.user = us;
        }
    }

    public class FileInHost
    {
        private String user;
        private String domain;

        /// <summary>
        /// Same domain-then-user argument order as the other record types.
        /// </summary>
        private FileInHost(String dom, String us)
        {
            this.domain = dom;
            this.user = us;
        }
    }

    public class ForeignDomainUser
    {
        private String user;
        private String domain;

        private ForeignDomainUser(String dom, String us)
        {
            this.domain = dom;
            this.user = us;
        }
    }


}
