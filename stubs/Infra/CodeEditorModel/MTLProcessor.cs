// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using com.quavanex.alsavel.codegen.Infra.Interfaces.ComponentModel;

namespace com.quavanex.alsavel.codegen.Infra.CodeEditorModel
{
    // Fills a template from a VSDGenericObject: $(Path) a value (a dotted path, "." the current object),
    // <%foreach Path%>...<%end%> a part repeated for each child, <%if Test%>...<%else%>...<%end%> where Test is
    // Path (not null, false, "" nor empty) or !Test. A line holding only a directive is dropped.
    public class MTLProcessor : MTLIProcessor
    {
        private static readonly Regex _directiveLine = new Regex(@"^[ \t]*(<%[^%]*%>)[ \t]*\r?\n", RegexOptions.Multiline);
        private static readonly Regex _directive = new Regex(@"<%\s*(\w+)\s*(.*?)\s*%>");
        private static readonly Regex _value = new Regex(@"\$\(([^)]*)\)");
        private string _template;

        public MTLProcessor(string iTemplate)
        {
            _template = _directiveLine.Replace(iTemplate, "$1");
        }

        public MTLCodeEditorModel EvaluateCodeEditorModel(VSDGenericObject iObject)
        {
            StringBuilder text = new StringBuilder();
            List<VSDGenericObject> scopes = new List<VSDGenericObject>();
            scopes.Add(iObject);
            int position = 0;
            if (Fill(scopes, ref position, text, true) != null)
                throw new FormatException("Template: <%end%> or <%else%> without its <%foreach%>/<%if%>.");
            return new MTLCodeEditorModel(text.ToString());
        }

        // Fills up to the next <%end%>/<%else%> of this level (returned) or the end of the template (null).
        private string Fill(List<VSDGenericObject> iScopes, ref int ioPosition, StringBuilder oText, bool iWrite)
        {
            while (true)
            {
                Match match = _directive.Match(_template, ioPosition);
                int end = match.Success ? match.Index : _template.Length;
                if (iWrite)
                    oText.Append(_value.Replace(_template.Substring(ioPosition, end - ioPosition), m => Convert.ToString(Lookup(iScopes, m.Groups[1].Value.Trim()), CultureInfo.InvariantCulture)));
                if (!match.Success)
                {
                    ioPosition = end;
                    return null;
                }
                ioPosition = match.Index + match.Length;
                string keyword = match.Groups[1].Value;
                string argument = match.Groups[2].Value;
                if (keyword == "end" || keyword == "else")
                    return keyword;
                if (keyword == "foreach")
                {
                    List<VSDGenericObject> children = new List<VSDGenericObject>();
                    IEnumerable collection = iWrite ? Lookup(iScopes, argument) as IEnumerable : null;
                    if (collection != null && !(collection is string))
                    {
                        foreach (object child in collection)
                            children.Add(VSDGenericObject.BuildGenericModelObject(child));
                    }
                    int start = ioPosition;
                    if (children.Count == 0)
                        Fill(iScopes, ref ioPosition, oText, false);
                    foreach (VSDGenericObject child in children)
                    {
                        ioPosition = start;
                        iScopes.Add(child);
                        Fill(iScopes, ref ioPosition, oText, true);
                        iScopes.RemoveAt(iScopes.Count - 1);
                    }
                }
                else if (keyword == "if")
                {
                    bool test = iWrite && Test(iScopes, argument);
                    if (Fill(iScopes, ref ioPosition, oText, test) == "else")
                        Fill(iScopes, ref ioPosition, oText, iWrite && !test);
                }
                else
                    throw new FormatException("Template: unknown directive <%" + keyword + "%>.");
            }
        }

        private static object Lookup(List<VSDGenericObject> iScopes, string iPath)
        {
            object value;
            for (int i = iScopes.Count - 1; i >= 0; i--)
            {
                if (iScopes[i].TryGetValue(iPath, out value))
                    return value;
            }
            throw new FormatException("Template: unknown value '" + iPath + "'.");
        }

        private static bool Test(List<VSDGenericObject> iScopes, string iTest)
        {
            if (iTest.StartsWith("!"))
                return !Test(iScopes, iTest.Substring(1).Trim());
            object value = Lookup(iScopes, iTest);
            if (value == null || false.Equals(value) || "".Equals(value))
                return false;
            if (value is IEnumerable && !(value is string))
                return ((IEnumerable)value).GetEnumerator().MoveNext();
            return true;
        }
    }
}
