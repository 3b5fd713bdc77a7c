using UnityEngine;

// Hace un pantallazo en tiempo real.
//Puede hacerse uso de el para hacer capturas en la pantalla

public class ScreenCapture: MonoBehaviour 
{
	//Escribe true para hacer un pantallazo
	public bool screenshot;
	
	public string screenshotName;

	/// <summary>
	/// Runs after the camera renders so ReadPixels reads the finished frame.
	/// </summary>
	void OnPostRender()
	{
		if (screenshot) 
		{
			screenshot = false;
			capture ();
		}
	}
	
	void capture(){
		Texture2D texture = new Texture2D (Screen.width, Screen.height);
		texture.ReadPixels (new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();
		
		byte[] bytes = texture.EncodeToPNG ();
		Destroy (texture);
		
		//Lo guarda en la carpeta del proyecto y le pone de extensión png.
		System.IO.File.WriteAllBytes(Application.dataPath + "/../" + screenshotName+".png", bytes);
	}
}
