/*
 * The kinds of change a collection notification reports: add, remove, replace, move.
 */
namespace Velrilin.Design.TurboViewer.Framework.Collections
{
	public enum NotifyCollectionChangedAction
	{
		Add,
		Remove,
		Replace,
		Move
	}
}
