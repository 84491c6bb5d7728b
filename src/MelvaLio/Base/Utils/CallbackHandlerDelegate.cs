/*
 * Defines a callback shape taking one untyped object parameter and returning nothing.
 */
namespace MelvaLio.Base.Utils
{
	public delegate void CallbackHandlerDelegate(object parameter);
}
