/*
 * Describes one question: pack and question IDs, name, version, the answer rectangle and three
 * textures. The first constructor takes all textures and leaves isVersion at 0. The second takes a
 * version and leaves the background and change textures null, to be filled later through
 * SetBGtexture and SetChangetexture, as GameController does after loading.
 */
using UnityEngine;


public class QuestionInfo {


	public QuestionInfo (string isPackID,string isID, string isName, Texture2D BGtexture, Texture2D Changetexture,Texture2D Thumbnailtexture,Rect rectPos) {

		this.isPackID = isPackID;
		this.isID = isID;
		this.isName = isName;
		this.BGtexture = BGtexture;
		this.Changetexture = Changetexture;
		this.Thumbnailtexture = Thumbnailtexture;
		this.rectPos = rectPos;
	
	}

	/// <summary>
	/// The version is part of the image file names GameController builds for loading.
	/// </summary>
	public QuestionInfo (string isPackID,string isID, string isName, int isVersion, Texture2D Thumbnailtexture,Rect rectPos) {

		this.isPackID = isPackID;
		this.isID = isID;
		this.isName = isName;
		this.isVersion = isVersion;
		this.BGtexture = null;
		this.Changetexture = null;
		this.Thumbnailtexture = Thumbnailtexture;
		this.rectPos = rectPos;

	}



	public string isPackID { get; private set; }

	public string isID { get; private set; }
	public string isName { get; private set; }

	public int isVersion { get; private set; }

	public Texture2D BGtexture;
	public Texture2D Changetexture;
	public Texture2D Thumbnailtexture;

	/// <summary>
	/// Fixed after construction; GameController uses it to place the answer button and to position
	/// the hint window.
	/// </summary>
	public Rect rectPos { get; private set; }

	public void SetThumbnail( Texture2D thumbnail ) {
		this.Thumbnailtexture = thumbnail;
	}


	public void SetBGtexture( Texture2D tex ) {
		this.BGtexture = tex;
	}


	public void SetChangetexture( Texture2D tex ) {
		this.Changetexture = tex;
	}


}
