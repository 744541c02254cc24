using System.Collections.Generic;

namespace Velrilin.Design.TurboViewer.Export
{
    /// <summary>
    /// Fills a message template: each {%=key%} placeholder becomes the value given for key.
    /// </summary>
    public class TemplateParser
    {
        public string ReplaceTokens(string template, Dictionary<string, string> tokens)
        {
            foreach (KeyValuePair<string, string> token in tokens)
            {
                template = template.Replace("{%=" + token.Key + "%}", token.Value);
            }
            return template;
        }
    }
}
