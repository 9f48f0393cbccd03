using UnityEngine;

// вызываемые типы, оставленные компилятором UnityScript в декомпилированных скриптах
namespace CompilerGenerated
{
	// обработчик без аргументов
	public delegate void aob();

	// обработчик мыши: получает объект, по которому щёлкнули или над которым мышь
	public delegate void aoc(GameObject ob);

	public static class aoe
	{
		public static aoc Adapt(aob f)
		{
			return delegate(GameObject ob) { f(); };
		}
	}
}
