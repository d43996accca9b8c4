using System;
using System.IO;
using System.Reflection;

namespace PtzPluginInterface
{
	/// <summary>
	/// Плагин - класс, реализующий интерфейс IPtzInfo
	/// Имя файла плагина PtzPlugin_XXXX.dll
	/// PtzPlugin_XXXX.dll могут содержать несколько плагинов
	/// первый класс, реализующий интерфейс IPtzInfo, считается основным классом плагина
	/// </summary>

	public class PluginFactory
	{
		/// <summary>

		/// Найти PT-плагины (.dll)
		/// </summary>
		/// <returns>Массив информации о плагинах</returns>
		public static FileInfo[] FindPtzPluginDlls(string searchPath)
		{
			// Throws if searchPath does not exist; the pattern matches only names starting with
			// PtzPlugin_ and ending in .dll, so renamed plugins are not found.
			DirectoryInfo diReferenced = new DirectoryInfo(searchPath);
			FileInfo[] filesReferenced = diReferenced.GetFiles("PtzPlugin_*.dll");
			return filesReferenced;
		}

		/// <summary>
		/// Создать объект, реализующий интерфейс IPtzInfo
		/// </summary>
		/// <param name="dllName">Имя dll плагина</param>
		/// <returns>Интерфейс IPtzInfo</returns>
		public static IPtzInfo CreatePtzInfo(string dllName)
		{
			Assembly dll = Assembly.LoadFrom(dllName);
			// The first concrete class in the assembly that implements IPtzInfo wins, so with several
			// plugin classes in one dll the order of GetTypes decides which one is created.
			Type ptzInfoType = FindInterface(dll, "IPtzInfo");
			if (ptzInfoType == null)
				throw new NotImplementedException("The IPtzInfo interface is not implemented.");

			// Needs a public parameterless constructor.
			object obj = Activator.CreateInstance(ptzInfoType);
			IPtzInfo pi = (IPtzInfo)obj;

			return pi;
		}

		/// <summary>
		/// Создать объект, реализующий интерфейс класса, указанного в параметре classname,
		/// Этот метод необходим для создания IPtzInfo объектов в pt-plugins, содержащих более одного класса
		/// </summary>
		/// <param name="dllName">Имя dll плагина</param>
		/// <param name="className">Название класса для конструктора</param>
		/// <returns>Интерфейс IPtzInfo</returns>
		public static IPtzInfo CreatePtzInfo(string dllName, string className)
		{
			Assembly dll = Assembly.LoadFrom(dllName);
			Type ptzInfoType = null;
			// A dot means a full name, looked up case-insensitively; a bare name goes through
			// FindClass's match on the short name.
			if (className.IndexOf('.') >= 0)
				ptzInfoType = dll.GetType(className, false, true);
			else
				ptzInfoType = FindClass(dll, className);
			if (ptzInfoType == null)
				throw new Exception("Error classname : " + className);

			// The interface name match ignores case and does not check the namespace.
			Type ptzInterface = ptzInfoType.GetInterface("IPtzInfo", true);
			if (ptzInterface == null)
				throw new NotImplementedException("The IPtzInfo interface is not implemented.");

			object obj = Activator.CreateInstance(ptzInfoType);
			IPtzInfo pi = (IPtzInfo)obj;

			return pi;
		}

		/// <summary>
		/// Найти класс в Assembly объекте
		/// </summary>
		/// <param name="asm">Объект Assembly</param>
		/// <param name="className">Название класса, который нужно найти</param>
		/// <returns>null -> не найден</returns>
		public static Type FindClass(Assembly asm, string className)
		{
			// GetTypes throws if any type in the assembly cannot be loaded, even if the wanted one
			// could.
			Type[] types = asm.GetTypes();
			foreach (Type t in types)
			{
				// Matches only when the type's short name equals className.
				if (t.Name == className)
					return t;
			}
			return null;
		}

		/// <summary>
		/// Отыскать интерфейс в Assembly объекте.
		/// Возвращается первый тип сборки, реализующий указанный интерфейс
		/// </summary>
		/// <param name="asm">Объект Assembly</param>
		/// <param name="interfaceName">Название интерфейса, который нужно найти</param>
		/// <returns>если интерфейс найден - возвращается тип класса, реализующего интерфейс, иначе null</returns>
		public static Type FindInterface(Assembly asm, string interfaceName)
		{
			Type[] types = asm.GetTypes();
			foreach(Type t in types)
			{
				// Only concrete classes are returned; interfaces and abstract classes are skipped.
				if (t.IsInterface || t.IsAbstract)
					continue;
				Type pt = t.GetInterface(interfaceName, true);
				if (pt != null)
					return t;
			}
			return null;
		}

	}
}
