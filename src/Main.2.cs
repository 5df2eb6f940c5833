using System.Windows.Forms;

namespace ManagementPolicyProducer
{
    public partial class Main : Form
    {
        static int INTERDOMAINSERVICE = 9;
        /// <summary>
        /// Both are private static and not readonly, so any code in Main can change them at run
        /// time; nothing shown here reads them.
        /// </summary>
        static int DOMAINSERVICE = 10;
    }   
    #region model of the artefacts from the AzMan
    public enum ConditionType
    {
        EnrolledDomainUser,
        EnrolledDomainHost,
        ActiveDomainUser,
        RoleAllowed,
        ActionAllowed,
    }

    public enum LocationType
    {
        DOMAIN,
        HOST,
        OBJECT,
        USER,
        WORLD
    }
    public enum PolicyObjectType
    {
        DOMAIN,
        HOST,
        OBJECT,
        OBJECTTYPE,
    }
    #endregion
    public struct locationSt
    {
        string name;
        /// <summary>
        /// Stored as a plain int, so the compiler does not check it against LocationType.
        /// </summary>
        int type;
    }
}
