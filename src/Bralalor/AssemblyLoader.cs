/*
 * Collects every type that carries a given attribute from the entry assembly and from the .dll
 * files next to it, and maps each type to its first matching attribute instance. The parameterless
 * overload creates the dictionary and passes each assembly to the scanning overload, which adds
 * entries to a dictionary the caller supplies.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;

namespace Bralalor
{
	public static class AssemblyLoader
	{
	    /// <summary>
	    /// Walks every module and every type. GetCustomAttributes with inherit set to true also
	    /// counts attributes declared on base classes. Dictionary.Add throws ArgumentException if a
	    /// type is already present, and neither this method nor its caller catches that exception.
	    /// </summary>
	    public static void LoadTypes<AttributeType>(Assembly assembly, Dictionary<Type, AttributeType> types)
	    {
	        foreach (Module module in assembly.GetModules())
	        {
	            Type[] moduleTypes = module.GetTypes();
	            foreach (Type type in moduleTypes)
	            {
	                object[] attributes = type.GetCustomAttributes(typeof(AttributeType), true);
	                if (attributes.Length != 0)
	                {
	                    types.Add(type, (AttributeType)attributes[0]);
	                }
	            }
	        }
	    }
	    
	    public static Dictionary<Type,AttributeType> LoadTypes<AttributeType>()
	    {
	    	Dictionary<Type, AttributeType> types = new Dictionary<Type, AttributeType>();
	
	        // GetEntryAssembly can return null, for example under an unmanaged host, and the
	        // result is then an empty dictionary.
	        Assembly assembly = Assembly.GetEntryAssembly();     
	        if(assembly != null)
	        {
	        	LoadTypes(assembly, types);
	
		        // Only the entry assembly's own folder is searched, not its subfolders.
		        string[] dllFiles = Directory.GetFiles(Path.GetDirectoryName(assembly.Location), "*.dll", SearchOption.TopDirectoryOnly);
		        foreach(string dllFile in dllFiles)
		        {
		            // A file that fails is skipped, but entries already added from its earlier
		            // modules stay in the dictionary.
		            try
		            {
		                LoadTypes(Assembly.LoadFile(dllFile), types);
		            }
		            catch (BadImageFormatException)
		            {
		                // not a managed assembly
		            }
		            catch (ReflectionTypeLoadException)
		            {
		                // assembly types could not be enumerated
		            }
		            catch (FileLoadException)
		            {
		            }
		            catch (FileNotFoundException)
		            {
		                // a dependency is missing
		            }
		            catch (TypeLoadException)
		            {
		            }
		        }
	        }
	        return types;
	    }
	}
}
