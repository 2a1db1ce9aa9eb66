/*
 * Maps string keys to sprites from a text config so other code can set a UISprite by key. Start
 * reads each config line into a dictionary and publishes the component as a static instance;
 * SetSprite then looks up the entry, assigns its atlas and sprite name, and sizes the sprite by
 * the entry's mode.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.ui
{
		public class AtlasDictionary : MonoBehaviour
		{

				private class AtlasEntry
				{
						public UIAtlas atlas;
						public string spname;
						public enum PixelType
						{
								None,	//直接使用图集尺寸
								Pixel,	//使用目标尺寸
								Scale	//使用比例尺寸
						}
			
						public PixelType type;
						public int width;
						public int height;
						/// <summary>
						/// A config line is key, atlas name, sprite name, PixelType name, width,
						/// height; Enum.Parse and int.Parse throw on bad fields.
						/// </summary>
						public AtlasEntry (UIAtlas atlas, string[] sp)
						{
								this.atlas = atlas;
								spname = sp [2];
								type = (PixelType)System.Enum.Parse (typeof(PixelType), sp [3]);
								width = int.Parse (sp [4]);
								height = int.Parse (sp [5]);
						}
				}

				[SerializeField]	UIAtlas[] atlases;
				static AtlasDictionary instance;
				Dictionary<string, AtlasEntry> dic_entries;
				void Start ()
				{
						instance = this;
						dic_entries = new Dictionary<string, AtlasEntry> ();
						string content = Resources.Load<TextAsset> ("Data/config_atlas_entry").text;
						StringReader gsr = new StringReader (content);
						string line;
						// Reading stops at the first empty line, and a repeated key makes
						// Dictionary.Add throw.
						while (!string.IsNullOrEmpty (line = gsr.ReadLine())) {
								string[] data = line.Split (',');
								string key = data [0];
								string key_atlas = data [1];
								dic_entries.Add (key, new AtlasEntry (GetAtlas (key_atlas), data));
						}

				}

				private UIAtlas GetAtlas (string a_key)
				{
						// Matches on the atlas object's name; no match leaves a null atlas in the
						// entry.
						for (int i=0; i<atlases.Length; i++) {
								if (atlases [i].name == a_key) {
										return atlases [i];
								}
						}

						return null;
				}

				private AtlasEntry GetSpriteData (string key)
				{
						if (dic_entries.ContainsKey (key)) {
								return dic_entries [key];
						}

						return null;
				}

				public static void SetSprite (UISprite sprite, string key)
				{
						// Calls made before Start has run do nothing.
						if (instance == null) {
								return;
						}
			
						AtlasEntry data = instance.GetSpriteData (key);
			
						if (data == null) {
								Debug.Log ("Null Data:" + key);
								return;
						}

						bool change = false;
			
						if (sprite.atlas != data.atlas) {
								sprite.atlas = data.atlas;
								change = true;
						}
			
			
						sprite.spriteName = data.spname;
						// Pixel uses the configured size; Scale treats width and height as
						// percentages of the pixel-perfect size with integer division, so a 200 by
						// 100 sprite with 50 and 80 becomes 100 by 80; None keeps the current
						// size.
						if (data.type == AtlasEntry.PixelType.Pixel) {
								sprite.width = data.width;
								sprite.height = data.height;

						} else if (data.type == AtlasEntry.PixelType.Scale) {
								sprite.MakePixelPerfect ();
								sprite.width = sprite.width * data.width / 100;
								sprite.height = sprite.height * data.height / 100;
						}

				}

		}
}
