/*
 * Keeps production code templates by name and hands out a new processor for one on request; an
 * unknown name gives null rather than an exception.
 */
using System.Collections.Generic;
using com.quavanex.alsavel.codegen.Infra.CodeEditorModel;

namespace com.quavanex.alsavel.codegen.Dialog.Model.ComponentModel
{
    public class DLGProductionCode
    {
        private Dictionary<string, string> _templates = new Dictionary<string, string>();

        internal void AddTemplate(string iName, string iTemplate)
        {
            _templates[iName] = iTemplate;
        }

        public MTLIProcessor GetCodeProcessor(string iName)
        {
            string template;
            if (!_templates.TryGetValue(iName, out template))
                return null;
            return new MTLProcessor(template);
        }
    }
}
