/*
 * Holds one program-wide language code as a static string, defaulting to "NONE".
 */
namespace Transcripted.dormefen
{
	public class DormefenLanguage {
		public static string lang	=	"NONE";
	}
}
