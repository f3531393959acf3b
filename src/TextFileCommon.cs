/*
 * Converts text into game data and back. CSV text assets from Resources become a key-to-text
 * dictionary or scene info lists. Prize counts and machine data are read from strings saved in
 * PrefsManager, falling back to base text assets when nothing is saved. The save methods write
 * comma-separated rows back through PrefsManager. Text assets and machine strings start with a
 * header line that readers skip; prize count strings have none.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public class CatcherSceneInfo
{
	public int no;
	public int houseKind;
	public int[] dollNumber;
}

public class PrizeCountData
{
	public int seriesNo;//シリーズ番号
	public int kind;//景品種別
	public int id;//景品ID
	public int count;//所持数
}


public class TextFileCommon : MonoBehaviour
{
	//StringをDictionaryにして指定したkeyのTextを返す
	public static string GetDictionaryDesc(Dictionary<string, string> dic, string name)
	{
		string desc = "";
		// Returns an empty string when the dictionary is null or lacks the key.
		if (dic != null)
		{
			if (dic.ContainsKey(name))
			{
				desc = dic[name];
			}
		}
		return desc;
	}
	
	//CSVファイルを指定して取得する
	public static Dictionary<string, string> CsvToDictionary(string path)
	{
		Dictionary<string, string> dic = null;

		StringReader reader = new StringReader(ReadTextFile(path));
		reader.ReadLine();

		dic = new Dictionary<string, string>();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] values = line.Split(new char[] { ',' });
			// Only lines with exactly two fields are kept, so values containing a comma are
			// dropped. The key is trimmed but the value is not, and a repeated key makes Add
			// throw.
			if (values.Length == 2) {
				string key = values[0].Trim();
				string value = values[1];
				if ((key.Length != 0) && (value.Length != 0)) {
					dic.Add(key, value);
				}
			}
		}
		return dic;
	}

	//ファイルリストを取得
    public static List<CatcherSceneInfo> FileToCatcherSceneInfo(string path)
    {
        List<CatcherSceneInfo> list = new List<CatcherSceneInfo>();

        StringReader reader = new StringReader(ReadTextFile(path));
        reader.ReadLine();

        while (reader.Peek() > -1)
        {
            string line = reader.ReadLine();
            string[] values = line.Split(new char[] { ',' });
            if (values.Length >= 3)
            {
                CatcherSceneInfo info = new CatcherSceneInfo();
                info.no = int.Parse(values[0]);
                info.houseKind = int.Parse(values[1]);
                // The third field lists doll numbers split on '-', e.g. "1,2,3-5-7" gives no 1,
                // houseKind 2 and dollNumber [3,5,7]. Extra fields are ignored, and non-numeric
                // text makes int.Parse throw.
                info.dollNumber = Array.ConvertAll(values[2].Split(
                    new char[] { '-' }), int.Parse);
                list.Add(info);
            }
        }
        return list;
    }

    private static List<PrizeCountData> StringToPrizeList(string prizeString)
	{
        List<PrizeCountData> list = new List<PrizeCountData>();

        StringReader reader = new StringReader(prizeString);
        // No header is skipped here, matching PrizeListToString, which writes none.
        while (reader.Peek() > -1)
        {
            string line = reader.ReadLine();
            string[] values = line.Split(new char[] { ',' });
            if (values.Length >= 4)
            {
				PrizeCountData data = new PrizeCountData();

				data.seriesNo = int.Parse(values[0]);
				data.kind = int.Parse(values[1]);
				data.id = int.Parse(values[2]);
				data.count = int.Parse(values[3]);
				list.Add(data);

				Debug.Log("Prize read: " + data.id + ":" + data.count);
			}
		}

		return list;
	}

	public static void PrizeListToString(List<PrizeCountData> list)
	{
		string fileStr = "";

		string rowStr = null;
		foreach (PrizeCountData data in list)
		{
			Debug.Log("Prize save: " + data.id + ":" + data.count);
			rowStr = data.seriesNo + "," + data.kind + "," + data.id + "," + data.count + "\n";
			fileStr = fileStr + rowStr;
		}

		// An empty list saves an empty string, which PrizeCountList treats as no save and replaces
		// with the base file.
		PrefsManager.Instance.savePrizeCount(fileStr);
	}

	private static List<PrizeCountData> ReadCountBase()
	{
		return StringToPrizeList(ReadTextFile("Texts/PrizeCountBase"));
	}

	public static List<PrizeCountData> PrizeCountList()
    {
        List<PrizeCountData> list = new List<PrizeCountData>();
		
		string saveCountString = PrefsManager.Instance.PrizeCount();
		
		if (saveCountString==null || saveCountString.Length==0)
		{
			list = ReadCountBase();
		}
		else
		{
			list = StringToPrizeList(saveCountString);
		}

        return list;
    }

	//マシンデータ
    private static List<MachineData> StringToMachineDataList(string machineString)
	{
        List<MachineData> list = new List<MachineData>();

        StringReader reader = new StringReader(machineString);
		reader.ReadLine(); // ヘッダ分を 1 行飛ばす
        while (reader.Peek() > -1)
        {
            string line = reader.ReadLine();
            string[] values = line.Split(new char[] { ',' });
            if (values.Length >= 2)
            {
				MachineData data = new MachineData();
				int index = 0;
				// Only the first two fields are read; any later fields are ignored.
				foreach(string value in values) {
					if (index==0) {
						data.kind = int.Parse(value);
					} else if (index==1) {
						data.enabled = int.Parse(value);
					}
					index++;
				}
				list.Add(data);
			}
		}

		return list;
	}

	public static void MachineDataListToString(List<MachineData> list)
	{
		// Writes a placeholder first line so StringToMachineDataList, which skips one header line,
		// still sees every row.
		string fileStr = "//" + "\n"; // ヘッダ分を１列空ける
		string rowStr = null;
		foreach (MachineData data in list)
		{
			rowStr = data.kind + "," + data.enabled;
			rowStr = rowStr + "\n";
			fileStr = fileStr + rowStr;
		}
		PrefsManager.Instance.saveMachineData(fileStr);
	}
	
	private static List<MachineData> ReadMachineBase()
	{
		return StringToMachineDataList(ReadTextFile("Texts/MachineDataBase"));
	}
	
	public static List<MachineData> MachineDataList()
    {
        List<MachineData> list = new List<MachineData>();
		
		string saveMachineString = PrefsManager.Instance.MachineData();
		
		if (saveMachineString==null || saveMachineString.Length==0)
		{
			list = ReadMachineBase();
		}
		else
		{
			list = StringToMachineDataList(saveMachineString);
		}

        return list;
    }

	//テキスト読み込み
    private static string ReadTextFile(string path)
    {
		// The path is relative to a Resources folder and has no extension. If no text asset is
		// found, ta is null and reading its text throws NullReferenceException.
		TextAsset ta = Resources.Load(path) as TextAsset;
		return ta.text;
    }
}
