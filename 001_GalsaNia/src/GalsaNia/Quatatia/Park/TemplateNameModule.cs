using GalsaNia.Core.Game.Entities.Modules;

namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// Names the entity's kind, so the entity manager finds it by its GameEntityTypeStone.
    /// </summary>
    public class TemplateNameModule : ITemplateNameProviderModule
    {
        public TemplateNameModule(string templateName)
        {
            TemplateName = templateName;
        }

        public string TemplateName { get; private set; }
    }
}
