using UnityEngine;

// вызываемые типы скриптов UnityScript
namespace CompilerGenerated
{
	// обработчик без аргументов
	public delegate void Callback();

	// обработчик мыши: получает объект, по которому щёлкнули или над которым мышь
	public delegate void ObjectCallback(GameObject ob);

	public static class CallbackAdapter
	{
		/// <summary>
		/// Lets a no-argument handler serve as a mouse handler. The clicked object is ignored.
		/// </summary>
		public static ObjectCallback Adapt(Callback f)
		{
			return delegate(GameObject ob) { f(); };
		}
	}
}
