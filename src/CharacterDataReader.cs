/*
 * Reads character records from the CharacterInfos XML text asset under Resources and passes one
 * CharacterData per accepted record to CharacterDataManager. startRead runs loadXml. A record is
 * accepted when its no attribute matches a counter that starts at 0 and rises after each match, so
 * records are read only while they appear in order 0, 1, 2 and so on.
 */
using UnityEngine;
using System.Xml;
using Quatevia.Character;
using Quatevia.Config;

public class CharacterDataReader  {
	
	private int NowCharacter = 0;
	private string[] Buff_Tag = new string[]{"TrapType","ComputeType","AComputeType","Value","AValue"};
	/// <summary>
	/// Must not exceed Buff_Tag's length, because the buff loop indexes Buff_Tag up to this count.
	/// </summary>
	private int BuffTagLimit = 5;
	
	public CharacterDataReader ()
	{
	}
	
	void loadXml() 
	{

		XmlDocument xmlDoc =  new XmlDocument();
		xmlDoc.XmlResolver = null;

		//自動解讀成xml格式 
		XmlReaderSettings settings = new XmlReaderSettings();
		//讀取時取消註解
		settings.IgnoreComments = true;

		//讀檔
		TextAsset textAsset = (TextAsset)Resources.Load("CharacterInfo/CharacterInfos");
		//取出內容資訊
		xmlDoc.Load(XmlReader.Create(new System.IO.StringReader(textAsset.text), settings));

		XmlNodeList nodeInfo = xmlDoc.SelectSingleNode("CharacterInfos").ChildNodes;//找出<CharacterInfo>中的<CharacterInfo>，取得其子節點 （內容）
		foreach(XmlElement infoNode in nodeInfo){
			if(infoNode.GetAttribute("no")==NowCharacter.ToString())
			{
					CharacterData data = new CharacterData();
					foreach(XmlElement CharacterDetail in infoNode.ChildNodes){
						
						// A tag of 0 marks the base stats row and any other value marks a buff
						// row. A non-numeric tag makes int.Parse throw.
						if(int.Parse(CharacterDetail.GetAttribute("tag"))==0)
						{						
							data.setName(CharacterDetail.GetAttribute("Name"));
							data.setPrice(int.Parse(CharacterDetail.GetAttribute("Price")));
							data.setSoul(int.Parse(CharacterDetail.GetAttribute("Soul")));
						}
						else
						{
							int[] dataArray = new int[BuffTagLimit];
							
							for(int i =0 ; i<BuffTagLimit;i++)
							{
								dataArray[i] = int.Parse(CharacterDetail.GetAttribute(Buff_Tag[i]));
								
							}
							data.setBuffData(new BuffData((TrapTypeConfig)dataArray[0],(ComputeType)dataArray[1],(ComputeType)dataArray[2],dataArray[3],dataArray[4]));
						}
						
					}

                    NowCharacter= NowCharacter + 1; 
                    
                    CharacterDataManager.Instance.setCharacterData(data);


			}
		}
	}
	
	public void startRead()
	{
		loadXml();
	}
}
