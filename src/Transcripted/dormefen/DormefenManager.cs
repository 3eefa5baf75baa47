/*
 * Holds one program-wide key string in a static field that any code can read or assign.
 */
namespace Transcripted.dormefen
{
	public class DormefenManager {
		public static string key	=	"";
	}
}
