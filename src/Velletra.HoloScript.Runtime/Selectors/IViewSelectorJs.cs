/*
 * Gives script-facing wrappers access to their underlying ViewSelector implementation.
 */
namespace Velletra.HoloScript.Runtime.Selectors
{
	public interface IViewSelectorJs
	{
		ViewSelector Impl { get; }
	}
}
