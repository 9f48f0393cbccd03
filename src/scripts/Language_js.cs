// языки, для которых есть файлы строк и диалогов
public enum Language_js
{
	Russian
}
