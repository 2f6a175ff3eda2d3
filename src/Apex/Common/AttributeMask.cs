/*
 * Declares an interface exposing an AttributeMask, plus a default attributes enum.
 */
namespace Apex.Common
{
	public interface IHaveAttributes
	{
		AttributeMask attributes { get; }
	}

	[EntityAttributesEnum]
	public enum DefaultEntityAttributesEnum {

		None = 0,

	}
}
