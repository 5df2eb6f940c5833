/*
 * Holds plain data for a policy: a fixed list of ten action names, a named set of on/off flags
 * matching those names, and a named service with lists of domains, hosts, object types and
 * objects. Both named types return their name from ToString, so controls that show objects as text
 * display the name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ManagementPolicyProducer
{
    internal class SystemClasses
    {
    }


    public class system_defined_actions
    {
        public List<string> actions;

        public system_defined_actions()
        {
            // The ten names are added in a fixed order and match the flag fields of the actions
            // class one for one.
            actions = new List<string>();

            actions.Add("read");
            actions.Add("write");
            actions.Add("execute");
            actions.Add("enroll");
            actions.Add("login");
            actions.Add("logout");
            actions.Add("receive");
            actions.Add("send");
            actions.Add("delete");
            actions.Add("create");
        }
    }

    public class actions
    {
        public string name;
        public bool read;
        public bool write;
        public bool execute;
        public bool enroll;
        public bool login;
        public bool logout;
        public bool receive;
        public bool send;
        public bool delete;
        public bool create;

        /// <summary>
        /// Every flag starts cleared and the name empty, so numberOfActions returns 0 until flags
        /// are set.
        /// </summary>
        public actions(int m)
        {
            read = false;
            write = false;
            execute = false;
            enroll = false;
            login = false;
            logout = false;
            receive = false;
            send = false;
            delete = false;
            create = false;
            name = "";
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Counts the flags that are set, from 0 to 10; with read and send true and the rest false
        /// it returns 2.
        /// </summary>
        public int numberOfActions()
        {
            int c = 0;
            if (this.read == true) c++;
            if (this.write == true) c++;
            if (this.execute == true) c++;
            if (this.delete == true) c++;
            if (this.login == true) c++;
            if (this.logout == true) c++;
            if (this.enroll == true) c++;
            if (this.send == true) c++;
            if (this.receive == true) c++;
            if (this.create == true) c++;
            return c;
        }
    }

    public class service
    {
        public string name;
        public List<Domain> domains;
        public List <Host>hosts;
        public List <ObjectType>objectTypes;
        public List <Object> objects;

        public override string ToString()
        {
            return name;
        }

        public service(int m)
        {
            // All four lists start empty rather than null, so callers can add to them at once.
            domains = new List<Domain>();
            hosts = new List<Host>();
            objectTypes = new List<ObjectType>();
            objects = new List<Object>();
            name = "";
        }

        /// <summary>
        /// Read-only view of name, the same value ToString returns.
        /// </summary>
        public string sName
        {
            get { return name; }
        }
    }
}
