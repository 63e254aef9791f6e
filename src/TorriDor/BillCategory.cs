/*
 * Bill section that passes its id, priority and text straight to AbstractSection.
 */
using BackendLibrary.Backend.ModelFolder;

namespace TorriDor
{
	public class BillCategory : AbstractSection
	{
		public BillCategory(int id, int priority, string text)
			: base(id, priority, text)
		{
		}
	}
}
