/*
 * Declares an empty configuration class that has only a parameterless constructor.
 */
namespace Transcripted.config
{
	class FXConfig
	{
		public FXConfig()
		{}
	}
}
