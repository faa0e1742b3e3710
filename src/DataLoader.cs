using UnityEngine;

/// <summary>
/// Reads Info once, from the JSON in Resources named after TSource.
/// </summary>
public class DataLoader<TData, TSource> {

	static DataLoader<TData, TSource> instance;

	public TData[] Info;

	public static DataLoader<TData, TSource> Instance {
		get {
			if(instance == null) {
				TextAsset json = Resources.Load(typeof(TSource).Name) as TextAsset;
				instance = JsonUtility.FromJson<DataLoader<TData, TSource>>(json.text);
			}
			return(instance);
		}
	}
}
