/*
 * Settings of one field inside a template: required, usage, enabled, key and influencing.
 */
namespace SelraNia.Common.Types
{
	public struct FieldDetailsForTemplate
	{
		public long FieldID;
		public bool IsRequired;
		public FieldUsageEnum Usage;
		public bool Enabled;
		public long IsKey;
		public bool IsInfluencing;

		public void Validate()
		{
		}
	}
}
