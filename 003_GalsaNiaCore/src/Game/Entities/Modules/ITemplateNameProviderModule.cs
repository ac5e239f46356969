namespace GalsaNia.Core.Game.Entities.Modules
{
	public interface ITemplateNameProviderModule
	{
		/// <summary>
		/// The entity's type key; it must equal the GameEntityType.TypeString it is looked up by.
		/// </summary>
		string TemplateName { get; }
	}
}
