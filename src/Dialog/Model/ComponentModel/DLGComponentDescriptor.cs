/*
 * Reads one Component element of the component description XML into a read-only descriptor: class
 * name, inheritability, toolbox text, behaviour, notification names and named production code
 * templates.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace com.quavanex.alsavel.codegen.Dialog.Model.ComponentModel
{
    public class DLGComponentDescriptor
    {
        private string _className;
        private bool _inheritable;
        private string _toolboxName;
        private DLGComponentBehavior _behavior;
        private DLGProductionCode _productionCode = new DLGProductionCode();
        private string[] _notifications;

        internal DLGComponentDescriptor(XmlElement iNode)
        {
            _className = iNode.GetAttribute("ClassName");
            // Only the exact text "true" counts; "True" or a missing attribute, read by
            // GetAttribute as an empty string, gives false.
            _inheritable = iNode.GetAttribute("Inheritable") == "true";
            _toolboxName = iNode.GetAttribute("Toolbox");
            // Enum.Parse throws on a missing Behavior attribute or an unknown name, stopping the
            // load; an upper-case alias parses to the same value as its newer name.
            _behavior = new DLGComponentBehavior((DLGBehaviorType)Enum.Parse(typeof(DLGBehaviorType), iNode.GetAttribute("Behavior")));

            List<string> notifications = new List<string>();
            // GetElementsByTagName searches all descendants, so nested Notification elements are
            // gathered too.
            foreach (XmlElement notification in iNode.GetElementsByTagName("Notification"))
                notifications.Add(notification.GetAttribute("Name"));
            _notifications = notifications.ToArray();

            // A repeated template name keeps only the last template, since AddTemplate assigns by
            // key.
            foreach (XmlElement code in iNode.GetElementsByTagName("ProductionCode"))
                _productionCode.AddTemplate(code.GetAttribute("Name"), code.InnerText);
        }

        public string ClassName
        {
            get { return _className; }
        }

        public bool Inheritable
        {
            get { return _inheritable; }
        }

        public DLGComponentBehavior Behavior
        {
            get { return _behavior; }
        }

        public DLGProductionCode ProductionCode
        {
            get { return _productionCode; }
        }

        /// <summary>
        /// The notifications a callback can be hooked on (CAA names without "Get", e.g. "PushBActivateNotification").
        /// </summary>
        public string[] Notifications
        {
            get { return _notifications; }
        }

        /// <summary>
        /// The toolbox text, null when the component is not in the toolbox.
        /// </summary>
        internal string ToolboxName
        {
            get { return string.IsNullOrEmpty(_toolboxName) ? null : _toolboxName; }
        }
    }
}
