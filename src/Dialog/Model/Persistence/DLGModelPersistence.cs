/*
 * Converts a dialog model to and from a tree of VSDModelObject nodes. Save and Load handle the
 * whole document node, while WidgetToString and StringToWidget wrap one widget subtree in a
 * "Clipboard" node serialized as XML. Both paths share SaveWidget and LoadWidget, which recurse
 * through containers and write each widget's type, name, reflected designable properties, grid
 * constraint, callbacks, grid resizable flags and children. Loading rebuilds widgets through
 * DLGWidgetFactory without unique naming, so names come back exactly as stored. Numbers are
 * written in the invariant culture and flags as lower-case "true"/"false", which is what the load
 * side parses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Model.Persistence
{
    /// <summary>
    /// Writes a dialog model into the document's node and reads it back:
    /// DialogDesigner [HasDesign, HasWidgetDef, HasTypeDef]
    ///   FileInfo [Visibility, HandleResources]
    ///   Design
    ///     Widget [Type, Name]: Property [Name] = value, Constraint [Row, Col, Width, Height, anchors],
    ///                          Grid [Rows, Cols] (resizable flags), Callback [Notification, Method], Widget...
    /// </summary>
    public static class DLGModelPersistence
    {
        #region Document

        public static VSDModelObject Save(DLGDialogModel iModel)
        {
            // The three Has... flags are written only when true, so a missing attribute stands for
            // false.
            VSDModelObject node = new VSDModelObject("DialogDesigner");
            if (iModel.HasDesign)
                node.SetAttribute("HasDesign", "true");
            if (iModel.HasWidgetDefinition)
                node.SetAttribute("HasWidgetDef", "true");
            if (iModel.HasTypesDefinition)
                node.SetAttribute("HasTypeDef", "true");

            // The FileInfo node is always written; Visibility is stored as the enum member's name,
            // which Load turns back into the value with Enum.Parse.
            VSDModelObject fileInfo = node.AddProperty("FileInfo");
            fileInfo.SetAttribute("Visibility", iModel.DialogFileInfo.Visibility.ToString());
            fileInfo.SetAttribute("HandleResources", ToString(iModel.DialogFileInfo.HandleResources));

            // A Design node exists only when there is a root widget; when it is missing, Load
            // leaves the design's RootWidget as it was.
            if (iModel.DesignModel != null && iModel.DesignModel.RootWidget != null)
                SaveWidget(iModel.DesignModel.RootWidget, node.AddProperty("Design"));

            // Resource files are written into the same top node after the design, and Load reads
            // them back from that node last.
            iModel.ResourceFilesController.Save(node);
            return node;
        }

        public static void Load(VSDModelObject iNode, DLGDialogModel iModel)
        {
            VSDModelObject fileInfo = iNode.GetProperty("FileInfo");
            if (fileInfo != null)
            {
                // Enum.Parse throws when Visibility is not the name of a VSDFileVisibility member,
                // so a FileInfo node must carry a valid value.
                iModel.DialogFileInfo.Visibility = (VSDFileVisibility)Enum.Parse(typeof(VSDFileVisibility), fileInfo.GetAttribute("Visibility"));
                // Any HandleResources value other than exactly "true" loads as false.
                iModel.DialogFileInfo.HandleResources = fileInfo.GetAttribute("HandleResources") == "true";
            }

            VSDModelObject design = iNode.GetProperty("Design");
            // Without a DesignModel the stored design is not read at all.
            if (design != null && iModel.DesignModel != null)
            {
                VSDModelObject root = design.GetProperty("Widget");
                if (root != null)
                    iModel.DesignModel.RootWidget = LoadWidget(root, iModel);
            }

            iModel.ResourceFilesController.Load(iNode);
        }

        #endregion

        #region Clipboard

        public static string WidgetToString(DLGWidget iWidget)
        {
            // The clipboard form is one "Clipboard" node holding a single Widget node, which
            // StringToWidget fetches back by name.
            VSDModelObject node = new VSDModelObject("Clipboard");
            SaveWidget(iWidget, node);
            return node.ToXml();
        }

        public static DLGWidget StringToWidget(string iData, DLGDialogModel iModel)
        {
            // Names are kept as stored; DLGWidgetFactory.CloneWidget passes the result to
            // UpdatePasteObject, which renames any that clash.
            VSDModelObject node = VSDModelObject.FromXml(iData);
            return LoadWidget(node.GetProperty("Widget"), iModel);
        }

        #endregion

        #region Widgets

        private static void SaveWidget(DLGWidget iWidget, VSDModelObject iParent)
        {
            // Child Widget nodes are written in Children order, and LoadWidget adds them in node
            // order, so page and child order survive a round trip.
            VSDModelObject node = iParent.AddProperty("Widget");
            node.SetAttribute("Type", iWidget.Type);
            node.SetAttribute("Name", iWidget.Name);

            foreach (PropertyInfo property in GetDesignProperties(iWidget))
            {
                object value = property.GetValue(iWidget, null);
                // A null property is not written; on load that property keeps whatever value the
                // new widget starts with.
                if (value == null)
                    continue;
                VSDModelObject propertyNode = node.AddProperty("Property");
                propertyNode.SetAttribute("Name", property.Name);
                // Convert.ToString writes an int such as 1500 as "1500", a bool as "True" and an
                // enum as its member name; FromString reads all three back.
                propertyNode.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            if (iWidget.LayoutConstraint != null)
                SaveConstraint(iWidget.LayoutConstraint, node.AddProperty("Constraint"));

            foreach (KeyValuePair<string, string> callback in iWidget.Callbacks)
            {
                VSDModelObject callbackNode = node.AddProperty("Callback");
                callbackNode.SetAttribute("Notification", callback.Key);
                callbackNode.SetAttribute("Method", callback.Value);
            }

            // Only layout containers get a Grid node; other containers, such as tab containers,
            // store only their children.
            if (iWidget.IsContainer)
            {
                DLGContainer container = (DLGContainer)iWidget;
                if (container is DLGLayoutContainer)
                    SaveGrid((DLGLayoutContainer)container, node.AddProperty("Grid"));
                foreach (DLGWidget child in container.Children)
                    SaveWidget(child, node);
            }
        }

        private static DLGWidget LoadWidget(VSDModelObject iNode, DLGDialogModel iModel)
        {
            // iUniqueName is false, so the factory neither generates a name nor registers the
            // widget; the stored name is set on the next lines. An unknown component gives null
            // from the factory and is reported with its type.
            DLGWidget widget = DLGWidgetFactory.CreateWidget(iNode.GetAttribute("Type"), iModel, false);
            if (widget == null)
                throw new VSDErrorException("Unknown component " + iNode.GetAttribute("Type"));
            widget.Name = iNode.GetAttribute("Name");

            foreach (VSDModelObject child in iNode.Properties)
            {
                switch (child.Name)
                {
                    case "Property":
                        // The property is looked up by its stored name on the widget's runtime
                        // type, and a Property node that names no writable property is skipped. A
                        // missing value becomes an empty string, which suits a string property but
                        // makes Convert.ChangeType throw for an int.
                        PropertyInfo property = widget.GetType().GetProperty(child.GetAttribute("Name"));
                        if (property != null && property.CanWrite)
                            property.SetValue(widget, FromString(property.PropertyType, child.Value ?? ""), null);
                        break;
                    case "Constraint":
                        widget.LayoutConstraint = LoadConstraint(child);
                        break;
                    case "Callback":
                        // Callbacks are keyed by notification, so a notification that appears
                        // twice keeps the method read last.
                        widget.Callbacks[child.GetAttribute("Notification")] = child.GetAttribute("Method");
                        break;
                    case "Grid":
                        // The cast requires the widget to be a DLGLayoutContainer; a Grid node on
                        // any other widget throws InvalidCastException.
                        LoadGrid(((DLGLayoutContainer)widget).GridModel, child);
                        break;
                    case "Widget":
                        ((DLGContainer)widget).AddChild(LoadWidget(child, iModel));
                        break;
                }
            }
            return widget;
        }

        private static void SaveConstraint(DLGGridLayoutConstraint iConstraint, VSDModelObject iNode)
        {
            // Row, Col, Width and Height are written as invariant integers, and the six anchor
            // flags as "true"/"false".
            iNode.SetAttribute("Row", ToString(iConstraint.Row));
            iNode.SetAttribute("Col", ToString(iConstraint.Col));
            iNode.SetAttribute("Width", ToString(iConstraint.Width));
            iNode.SetAttribute("Height", ToString(iConstraint.Height));
            iNode.SetAttribute("AttachedToTop", ToString(iConstraint.Anchor.AttachedToTop));
            iNode.SetAttribute("AttachedToBottom", ToString(iConstraint.Anchor.AttachedToBottom));
            iNode.SetAttribute("AttachedToLeft", ToString(iConstraint.Anchor.AttachedToLeft));
            iNode.SetAttribute("AttachedToRight", ToString(iConstraint.Anchor.AttachedToRight));
            iNode.SetAttribute("ConstantWidth", ToString(iConstraint.Anchor.ConstantWidth));
            iNode.SetAttribute("ConstantHeight", ToString(iConstraint.Anchor.ConstantHeight));
        }

        private static DLGGridLayoutConstraint LoadConstraint(VSDModelObject iNode)
        {
            DLGGridLayoutConstraint constraint = new DLGGridLayoutConstraint();
            // int.Parse throws when one of the four position attributes is missing or not a
            // number, while an anchor flag is false unless it reads exactly "true".
            constraint.Row = int.Parse(iNode.GetAttribute("Row"), CultureInfo.InvariantCulture);
            constraint.Col = int.Parse(iNode.GetAttribute("Col"), CultureInfo.InvariantCulture);
            constraint.Width = int.Parse(iNode.GetAttribute("Width"), CultureInfo.InvariantCulture);
            constraint.Height = int.Parse(iNode.GetAttribute("Height"), CultureInfo.InvariantCulture);
            constraint.Anchor.AttachedToTop = iNode.GetAttribute("AttachedToTop") == "true";
            constraint.Anchor.AttachedToBottom = iNode.GetAttribute("AttachedToBottom") == "true";
            constraint.Anchor.AttachedToLeft = iNode.GetAttribute("AttachedToLeft") == "true";
            constraint.Anchor.AttachedToRight = iNode.GetAttribute("AttachedToRight") == "true";
            constraint.Anchor.ConstantWidth = iNode.GetAttribute("ConstantWidth") == "true";
            constraint.Anchor.ConstantHeight = iNode.GetAttribute("ConstantHeight") == "true";
            return constraint;
        }

        /// <summary>
        /// The resizable flag of each row and column, e.g. Rows="0,1,0".
        /// </summary>
        private static void SaveGrid(DLGLayoutContainer iContainer, VSDModelObject iNode)
        {
            DLGGridResizableModel grid = iContainer.GridModel;
            List<string> rows = new List<string>();
            // The number of flags comes from the layout manager's row and column counts; for
            // example, three rows with only the middle one resizable give Rows="0,1,0".
            for (int row = 0; row < iContainer.LayoutManager.RowCount; row++)
                rows.Add(grid.IsRowResizable(row) ? "1" : "0");
            List<string> cols = new List<string>();
            for (int col = 0; col < iContainer.LayoutManager.ColCount; col++)
                cols.Add(grid.IsColResizable(col) ? "1" : "0");
            iNode.SetAttribute("Rows", string.Join(",", rows.ToArray()));
            iNode.SetAttribute("Cols", string.Join(",", cols.ToArray()));
        }

        private static void LoadGrid(DLGGridResizableModel iGrid, VSDModelObject iNode)
        {
            // RemoveEmptyEntries turns the empty string saved for zero rows into no entries. Flags
            // are applied by position, and any entry other than "1" makes that row or column
            // fixed.
            string[] rows = iNode.GetAttribute("Rows").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int row = 0; row < rows.Length; row++)
                iGrid.SetResizableRow(row, rows[row] == "1");
            string[] cols = iNode.GetAttribute("Cols").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int col = 0; col < cols.Length; col++)
                iGrid.SetResizableCol(col, cols[col] == "1");
        }

        #endregion

        #region Values

        /// <summary>
        /// The designable properties of a widget (contract: public get/set string, bool, int or enum, browsable), Name apart.
        /// </summary>
        private static PropertyInfo[] GetDesignProperties(DLGWidget iWidget)
        {
            // Name is left out because it is written as an attribute; indexers and types other
            // than string, bool, int and enum are left out because FromString cannot rebuild them
            // from one string.
            List<PropertyInfo> properties = new List<PropertyInfo>();
            foreach (PropertyInfo property in iWidget.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = property.PropertyType;
                if (property.Name == "Name" || !property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0)
                    continue;
                if (type != typeof(string) && type != typeof(bool) && type != typeof(int) && !type.IsEnum)
                    continue;
                BrowsableAttribute browsable = (BrowsableAttribute)Attribute.GetCustomAttribute(property, typeof(BrowsableAttribute));
                if (browsable != null && !browsable.Browsable)
                    continue;
                // CanWrite is also true for a non-public setter, so this check keeps only
                // properties whose setter is public.
                if (property.GetSetMethod() == null)
                    continue;
                properties.Add(property);
            }
            return properties.ToArray();
        }

        private static object FromString(Type iType, string iValue)
        {
            // Enum values are parsed by member name; every other type goes through
            // Convert.ChangeType with the invariant culture, so "42" becomes 42 for an int.
            if (iType.IsEnum)
                return Enum.Parse(iType, iValue);
            return Convert.ChangeType(iValue, iType, CultureInfo.InvariantCulture);
        }

        private static string ToString(bool iValue)
        {
            // The lower-case output matches the == "true" tests that Load and LoadConstraint use
            // when reading.
            return iValue ? "true" : "false";
        }

        private static string ToString(int iValue)
        {
            return iValue.ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
