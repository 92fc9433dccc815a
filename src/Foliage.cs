/*
 * A PersistentObject with no state or behavior beyond its base class.
 */
namespace DropTeamEditor
{
	public class Foliage : PersistentObject
	{
		public Foliage()
		{

		}
	}
}
