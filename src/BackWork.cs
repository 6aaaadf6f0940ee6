/*
 * Loads sprite-atlas JSON text assets from Resources once, in Awake, and turns each one into a
 * TextureAtlasInfo that holds the atlas size and a frame rectangle per image. The lookups then
 * scan that list: GetMetaDataFor matches on atlas name and returns the size, and GetRectFor also
 * matches the image file name and returns its frame. A lookup with no match returns a zero vector
 * or a zero rectangle, not an error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
/// <summary>
/// One image inside an atlas; m_frame is built from the JSON frame fields x, y, w and h in that
/// order.
/// </summary>
class TextureFileInfo
{
	public string m_fileName;
	public Rect m_frame;
}
/// <summary>
/// m_atlasName is the exact Resources path taken from atlasJSONs, and both lookups compare against
/// that path. m_files holds TextureFileInfo objects in JSON order.
/// </summary>
class TextureAtlasInfo
{
	public string m_atlasName;
	public Vector2 m_size;
	public ArrayList m_files = new ArrayList();
}
public class BackWork : MonoBehaviour {
	
	public string[] atlasJSONs;
	
	ArrayList m_atlasDatas = new ArrayList();
	
	void Awake() 
	{
		ParseAtlasJSONs();
	}
	
	/// <summary>
	/// The early return makes this run only once after at least one atlas is stored. If the first
	/// asset is missing, nothing is stored, so a later call tries again from the start.
	/// </summary>
	public void ParseAtlasJSONs()
	{
		if(m_atlasDatas.Count > 0)
		{
			return;
		}
		
		for(int i = 0; i < atlasJSONs.Length; i++)
		{
			string jsonText = string.Empty;
			
			// Each entry is a Resources path without extension; a missing asset ends parsing here.
			TextAsset JSONTextAsset = Resources.Load(atlasJSONs[i], typeof(TextAsset)) as TextAsset;
			if (JSONTextAsset == null)
			{
				Debug.Log("puzzles.txt not found or not readable");
				return;
			}
			StringReader jsonStringReader = new StringReader(JSONTextAsset.text);
			while(true) 
			{ 
				string line = jsonStringReader.ReadLine();
				
				if(line == null)
					break;
				
				// Lines are joined with no separator, so line breaks are dropped before parsing.
				jsonText += line;
			}
			
			TextureAtlasInfo atlasInfo = new TextureAtlasInfo();
			atlasInfo.m_atlasName = atlasJSONs[i];
			
			IDictionary dataDict = (IDictionary)Json.Deserialize(jsonText);
			if(dataDict != null)
			{
				//frames
				IList framesData = (IList)dataDict["frames"];
				
				if(framesData != null)
				{
					for(int j = 0; j < framesData.Count; j++)
					{
						IDictionary singleFrame = (IDictionary)framesData[j];
						
						TextureFileInfo fileInfo = new TextureFileInfo();					
						
						fileInfo.m_fileName = (string)singleFrame["filename"];
						
						IDictionary frameData = (IDictionary)singleFrame["frame"];
						
						if(frameData != null)
						{
							// MiniJSON returns whole numbers as long, hence these casts.
							long x = (long)frameData["x"];
							long y = (long)frameData["y"];
							long width = (long)frameData["w"];					
							long height = (long)frameData["h"];				
							
							fileInfo.m_frame = new Rect(x, y, width, height);
						}
						
						atlasInfo.m_files.Add(fileInfo);
					}
				}
				
				IDictionary metaData = (IDictionary)dataDict["meta"];
				
				if(metaData != null)
				{
					IDictionary size = (IDictionary)metaData["size"];
					
					if(size != null)
					{
						long width = (long)size["w"];
						
						long height = (long)size["h"];
						
						atlasInfo.m_size = new Vector2(width, height);
					}
				}
				 
			}
			
			m_atlasDatas.Add(atlasInfo);
		}
	}
	
	public Vector2 GetMetaDataFor(string jsonFileName)
	{
		for(int i = 0; i < m_atlasDatas.Count; i++)
		{
			TextureAtlasInfo atlasInfo = (TextureAtlasInfo)m_atlasDatas[i];
			
			if(atlasInfo.m_atlasName ==  jsonFileName)
			{
				return atlasInfo.m_size;
			}
		}
		
		return Vector2.zero;
	}
	
	public Rect GetRectFor(string imageFileName,string jsonFileName)
	{
		for(int i = 0; i < m_atlasDatas.Count; i++)
		{
			TextureAtlasInfo atlasInfo = (TextureAtlasInfo)m_atlasDatas[i];
			
			if(atlasInfo.m_atlasName ==  jsonFileName)
			{
				// When an image name appears twice in an atlas, the first frame in JSON order is
				// returned.
				for(int j = 0; j < atlasInfo.m_files.Count; j++)
				{
					TextureFileInfo fileInfo = (TextureFileInfo)atlasInfo.m_files[j];
					
					if(fileInfo.m_fileName == imageFileName)
					{
						return fileInfo.m_frame;
					}
				}
			}
		}
		
		return new Rect(0,0,0,0);
	}
	
}
