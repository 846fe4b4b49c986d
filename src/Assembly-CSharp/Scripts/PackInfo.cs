/*
 * Holds a pack's ID, English and Japanese names, version and question count, all fixed at
 * construction. The question list is attached later through SetQuestionInfoList and is null until
 * then, so code that indexes QuestionInfoList needs it set first.
 */
using UnityEngine;
using System.Collections.Generic;


public class PackInfo {

	public PackInfo (string isID,string isNameEn, string isNameJp, int isVersion, int isQuestionCount)
	{
		this.isID = isID;
		this.isNameJp = isNameJp;
		this.isNameEn = isNameEn;
		this.isVersion = isVersion;
		this.isQuestionCount = isQuestionCount;
	}


	public string isID { get; private set; }

	public string isNameJp { get; private set; }
	public string isNameEn { get; private set; }

	public int isVersion { get; private set; }

	public int isQuestionCount { get; private set; }


	public List<QuestionInfo> QuestionInfoList { get; private set; }




	public void SetQuestionInfoList(List<QuestionInfo> list)
	{

		QuestionInfoList = list;
	}

}
