/*
 * A lazy singleton. The first ShareInstance access adds T to a GameObject named MonoSingleton,
 * creating it if needed, so every type shares that object.
 */
using UnityEngine;
public class MonoSingleton<T> : MonoBehaviour where T:MonoBehaviour
{
		private static T _instance;
		public static T ShareInstance
		{
				get
				{
						if(_instance == null)
						{
								GameObject go = GameObject.Find("MonoSingleton");
								if(go == null)
								{
										go = new GameObject("MonoSingleton");
								}
								_instance = go.AddComponent<T>();
						}
						return _instance;
				}
		}
}
