// Stands in for the engine's Shader: a named shader that only holds its name (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> dicShaders = new Dictionary<string, Shader>();

		/// <summary>The same name gives back the same shader.</summary>
		public static Shader Find(string strName)
		{
			lock (dicShaders)
			{
				Shader shader;
				if (!dicShaders.TryGetValue(strName, out shader) || shader == null)
				{
					shader = new Shader();
					shader.name = strName;
					dicShaders[strName] = shader;
				}
				return shader;
			}
		}
	}
}
