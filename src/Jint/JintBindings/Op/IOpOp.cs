/*
 * Contract for applying one Operation with options that default to null.
 */
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.HoloScript.Runtime.Op
{
	public interface IOpOp
	{
		void op(Operation op, OpOptions options = null);
	}
}
