/*
 * Plain data types for management policies: each Policy ties a user, an action and a managed
 * object to a service, and Domain, Host, Object and User form a location hierarchy that a
 * LocationFormula gathers into a list of domains. Parents are linked by name strings
 * (relatedDomain, relatedHost), not by object references. The int constructors fill the lists with
 * empty ones, so callers can add items at once. The remaining types record role names matched
 * against system definition files, either one match at a time or grouped under a name.
 */
using System;
using System.Collections.Generic;



namespace ManagementPolicyProducer
{
    /// <summary>
    /// Links one user, one action and one managed object to a service, with an optional location
    /// formula and list of conditions. There is no Equals or GetHashCode override, so hashed
    /// collections do not use the == below.
    /// </summary>
    public class Policy
    {

        public string mobject;
        public PolicyObjectType pot;
        public string user;
        public string action;
        public LocationFormula formula;
        public string mappedVersionOfFormula;
        public List<PredicateCondition> conditions;
        public string relatedService;
        public Policy(string obj, PolicyObjectType _pot, string usr, string act, string service)
        {
            pot = _pot;
            mobject = obj;
            user = usr;
            action = act;
            // The formula starts with an empty name and no domains, and conditions starts as an
            // empty list, so callers can add to either without a null check.
            formula = new LocationFormula(1);
            mappedVersionOfFormula = "";
            conditions = new List<PredicateCondition>();
            relatedService = service;
        }

        public static bool operator ==(Policy policy1, Policy policy2)/// Equality operator
        {
            // Equality compares only mobject, user, action and relatedService; pot, formula,
            // conditions and mappedVersionOfFormula play no part. A null operand equals only null;
            // a null one of these four fields throws a NullReferenceException.
            if (ReferenceEquals(policy1, null) || ReferenceEquals(policy2, null))
                return ReferenceEquals(policy1, policy2);
            // String.Equals here is ordinal and case-sensitive, so policies whose actions are
            // "Read" and "read" are not equal.
            if (policy1.mobject.Equals(policy2.mobject) && policy1.user.Equals(policy2.user) && policy1.action.Equals(policy2.action) && policy1.relatedService.Equals(policy2.relatedService))
                return true;
            else
                return false;
        }
        /// Inequality operator. Required by C#, as we overloaded the the 'equality operator'.
        public static bool operator !=(Policy policy1, Policy policy2)
        {
            // a != b is the negation of a == b.
            return !(policy1 == policy2);
        }
    }

    public class Domain
    {
        /// <summary>
        /// This field is static, so all Domain instances share one value. It has no initializer and
        /// keeps the enum's default until the first Domain constructor sets it to DOMAIN.
        /// </summary>
        public static LocationType type;
        public string name;
        public string systemValue;
        public List<Host> hosts;
        public List<User> users;
        public actions assignedActions;

        public string getName { get { return name; } }

        public Domain(int dummy)
        {
            hosts = new List<Host>();
            users = new List<User>();
            assignedActions = new actions(1);
            name = "";
            systemValue = "";
            type = LocationType.DOMAIN;
        }


    }
    public class Host
    {
        public static LocationType type = LocationType.HOST;
        public string name;
        public string systemValue;
        /// <summary>
        /// The owning domain is named by string; this host's entry in that domain's hosts list is
        /// kept separately, and nothing here keeps the two in step.
        /// </summary>
        public string relatedDomain;
        /// <summary>
        /// Object resolves to ManagementPolicyProducer.Object below, not System.Object, because
        /// types in the enclosing namespace take precedence over using directives.
        /// </summary>
        public List<Object> objects;
        public List<User> users;
        public actions assignedActions;

        public string getName { get { return name; } }
        public Host(int dummy)
        {
            objects = new List<Object>();
            users = new List<User>();
            assignedActions = new actions(1);
            name = "";
            systemValue = "";
            relatedDomain = "";
            type = LocationType.HOST;
        }
    }
    /// <summary>
    /// Object has no constructor, so its string and actions fields start as null, unlike Host and
    /// Domain, whose constructors set them.
    /// </summary>
    public class Object
    {
        public static LocationType type = LocationType.OBJECT;
        public string name;
        public string systemValue;
        public string relatedHost;
        public actions assignedActions;

        public string getName { get { return name; } }

    }
    public class ObjectType
    {
        public string name;
        public string systemValue;
        public bool hasFalse;
        public bool hasTrue;
        public string relatedHost;
        public actions assignedActions;

        public string getName { get { return name; } }
    }

    public class User
    {
        public static LocationType type = LocationType.USER;
        public string name;
        public string systemValue;
        public string relatedDomain;
        public string relatedHost;

        public string getName { get { return name; } }
    }

    public class LocationFormula
    {
        public static LocationType type = LocationType.WORLD;
        public string name;
        public List<Domain> domains;

        public string getName { get { return name; } }
        public LocationFormula(int dummy)
        {
            // The argument 1 only sets the starting capacity; the list still starts with zero
            // domains.
            domains = new List<Domain>(1);
            name = "";
            type = LocationType.WORLD;
        }
        
        /// <summary>
        /// The nested enum is reached as LocationFormula.PossibleActions; Policy.action is a plain
        /// string and is not checked against it.
        /// </summary>
        public enum PossibleActions
        {
            read,
            write,
            send,
            receive,
            login,
            logout,
            enroll,
            delete,
            execute,
            create
        }

    }

    /// <summary>
    /// A condition holds a ConditionType and two string operands; with no constructor, both
    /// operands start null.
    /// </summary>
    public class PredicateCondition
    {
        public ConditionType conditionType;
        public string Element1;
        public string Element2;
    }

    public class roleMatch
    {
        public string roleName;
        public string matchedRoleName;
        /// <summary>
        /// A new roleMatch has ismatched false and both names null until they are assigned.
        /// </summary>
        public bool ismatched;

        public string getName { get { return roleName; } }
    }

    public class rolematchList
    {
        public List<roleMatch> roles;
        public string name;
    }

    public class SystemDefinitionFile
    {
        public string name;
        public string full_path;
        public List<roleMatch> roles;


        /// <summary>
        /// Formatting a file as text, for example in string concatenation, yields only its name,
        /// not full_path.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
        public SystemDefinitionFile(string _name, string _path)
        {
            name = _name;
            full_path = _path;
            roles = new List<roleMatch>();
        }
        public string getName { get { return name; } }
    }

    /// <summary>
    /// Copying this struct copies the reference to Roles, so all copies share and change one list.
    /// default(MatchedRoles) has Roles null; only the constructor creates the list.
    /// </summary>
    public struct MatchedRoles
    {
        public List<SimpleRole> Roles;
        public string name;
        public MatchedRoles(string _name)
        {
            name = _name;
            Roles = new List<SimpleRole>();
        }
    }
    /// <summary>
    /// A value pair of domain and role name; each copy is independent, and default(SimpleRole) has
    /// both fields null.
    /// </summary>
    public struct SimpleRole
    {
        public string Domain;
        public string RoleName;

        public SimpleRole(string domain, string role)
        {

            this.Domain = domain;
            this.RoleName = role;

        }
    }
}
