/*
 * Loads one locale XML file, chosen by Startup.msCountryType, into a set of lookup tables. Each
 * loader reads one named sheet from the parsed file into a Hashtable or Dictionary. Init must run
 * before any getter, because every table starts out null. The loaders run in a fixed order while
 * the parsed file is alive. The file is then dropped, and the forbidden-word list is built from an
 * Etc entry. The getters mostly return an empty default object or a fallback Etc text for a
 * missing key rather than null; GetShipTextString and the tip getters can return null.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// 언어 관련 관리자
/// </summary>
public class LanguageMgr : Singleton<LanguageMgr>
{
    /// <summary>
    /// Index of the Etc row whose explanation holds the comma-separated forbidden words that
    /// LoadFilter splits into m_filterWords.
    /// </summary>
    private const int DEF_GET_FILTER_WORD_FROM_ETC = 10000;

    // 지역 테이블.
    ParseXmlTable localeTable;
    /// <summary>
    /// Keyed by each row's KeyString and holds KeyStringLocale objects; it is the only loader that
    /// tolerates duplicate keys.
    /// </summary>
    Hashtable keyStringLocaleTable;
    Hashtable makingLocaleTable;
    Hashtable templeLocaleTable;
    Hashtable itemLocaleTable;
    Hashtable etcLocaleTable;
    Hashtable etcKeyStringLocaleTable;
    Hashtable infomationEtcLocaleTable;
    Hashtable BuildInfoLocaleTable;
    Hashtable shipInfoTable;
    Hashtable tipTable;
    Hashtable pushDesc;

    /// <summary>
    /// The three profile dictionaries are keyed by the sheet row position, not by a column value,
    /// and skip cells whose text is the literal word "null", so their keys can have gaps.
    /// </summary>
    Dictionary<int, string> locationList;
    Dictionary<int, string> ageList;
    Dictionary<int, string> hobbyList;

    Dictionary<string, string> miniProfileList;

    Dictionary<System.UInt32, string> npcName;

    /// <summary>
    /// Stays null until Init has run LoadFilter, so IsFilterRight and ReplaceFilterWord throw
    /// NullReferenceException before that.
    /// </summary>
    public string[] m_filterWords;

    /// <summary>
    /// Holds the raw GetRowCount result for PushDesc; rows are loaded from 1 up to this value
    /// exclusive, so a count of 5 yields four entries.
    /// </summary>
    public int pushDecsCount;

    // 문자열 변환 함수를 한번만 선언한다.
    static MatchEvaluator tm = new MatchEvaluator(
        delegate(Match m)
        {
            // Parses the four captured characters as hexadecimal and casts the number to a single
            // UTF-16 char, so "0041" becomes 0x41 and then "A"; because the pattern admits any
            // letter, a sequence such as "00zz" reaches int.Parse, which throws FormatException.
            return ((char)int.Parse(m.Groups["Value"].Value
            , NumberStyles.HexNumber)).ToString();
        }
    );

    /// <summary>
    /// 언어 관련 데이터를 읽어 들일 대 사용되는 해더 함수.
    /// </summary>
    /// <param name="path">Path.</param>
    public void Init(string path)
    {
        // JAPAN reads JP.xml, and KOREA and every other country type read Ko.xml; File.ReadAllText
        // throws if the file is absent, and Init then stops before any table is built.
        switch (Startup.msCountryType)
        {
            case CountryType.KOREA: localeTable = new ParseXmlTable((System.IO.File.ReadAllText(path + "/Ko.xml"))); break;
            case CountryType.JAPAN: localeTable = new ParseXmlTable((System.IO.File.ReadAllText(path + "/JP.xml"))); break;
            default: localeTable = new ParseXmlTable((System.IO.File.ReadAllText(path + "/Ko.xml"))); break;
        }

        // Every loader reads localeTable, so all of them must run before it is set to null below;
        // a duplicate key in any loader but the first throws and leaves the later tables null.
        LoadKeyStringLocaleTable();
        LoadMakingLocaleTable();
        LoadTempleLocaleTable();
        LoadItemLocaleTable();
        LoadEtcLocaleTable();
        LoadProfileTable();
        LoadMiniProfileTable();
        LoadNpcNameTable();
        LoadEtcKeyStringTable();
        LoadInfomationEtcTable();
        LoadBuildInfomationTable();
        LoadShipInfoTable();
        LoadTipTable();
        LoadPushDesc(); ;
        // Releases the parsed XML once all tables are copied out; calling a loader after this
        // point fails at GetRowCount.
        localeTable = null;

        // Must follow LoadEtcLocaleTable because it reads the filter text through GetEtc; if that
        // row is absent, GetEtc yields an empty explanation and the split produces an empty array,
        // so nothing is filtered.
        LoadFilter();
    }

    /// <summary>
    /// 키 스트링 로케일 테이블 로드.
    /// </summary>
    private void LoadKeyStringLocaleTable()
    {
        // 테이블 생성.
        keyStringLocaleTable = new Hashtable();

        // 카운트 얻어오기.
        string tableName = "KeyStringTable";
        int rowCount = localeTable.GetRowCount(tableName);

        // A negative count is only logged; the loop below then runs zero times and the table stays
        // empty.
        if (rowCount < 0)
        {
            UnityEngine.Debug.Log("rowCount is " + rowCount);
        }

        if (localeTable != null)
        {
            // Row 0 is skipped and rowCount is an exclusive bound, so a count of 4 reads rows 1, 2
            // and 3; every loader in this class uses the same range.
            for (int i = 1; i < rowCount; i++)
            {
                // 데이터.
                string key = localeTable.GetStringFromTable(tableName, "KeyString", i);
                string build_Select = localeTable.GetStringFromTable(tableName, "Build_Select", i);
                string build_Completion = localeTable.GetStringFromTable(tableName, "Build_Completion", i);
                string explanation = localeTable.GetStringFromTable(tableName, "Explanation", i);
                string not_enough = localeTable.GetStringFromTable(tableName, "Not_enough", i);
                string speech_bubble = localeTable.GetStringFromTable(tableName, "Speech_Balloon", i);
                string completion = localeTable.GetStringFromTable(tableName, "Completion", i);

                KeyStringLocale keyStringLocale = new KeyStringLocale(key, build_Select, build_Completion, explanation, not_enough, speech_bubble, completion);
                // Hashtable.Add throws ArgumentException on a repeated key; here it is caught and
                // the key logged, so the first row with that key wins and loading continues.
                try{
                keyStringLocaleTable.Add(key, keyStringLocale);
                }
                catch(System.Exception)
                {
                    UnityEngine.Debug.Log(key);
                }
            }
        }
    }

    /// <summary>
    /// 메이킹 로케일 테이블 로드.
    /// </summary>
    private void LoadMakingLocaleTable()
    {
        // 테이블 생성.
        makingLocaleTable = new Hashtable();

        // 카운트 얻어오기.
        string tableName = "Making";
        int rowCount = localeTable.GetRowCount(tableName);

        if (rowCount < 0)
        {
            UnityEngine.Debug.Log("rowCount is " + rowCount);
        }

        if (localeTable != null)
        {
            for (int i = 1; i < rowCount; i++)
            {
                // 데이터.
                int index = localeTable.GetIntFromTable(tableName, "Index", i);
                string explanation = localeTable.GetStringFromTable(tableName, "Speech_Balloon", i);

                MakingLocale keyStringLocale = new MakingLocale(index, explanation);
                // Unlike the key-string loader, a repeated Index throws out of Init here and
                // leaves every table loaded after this one uninitialised.
                makingLocaleTable.Add(index, keyStringLocale);
            }
        }
    }

    /// <summary>
    /// 성전 로케일 테이블 로드.
    /// </summary>
    private void LoadTempleLocaleTable()
    {
        // 테이블 생성.
        templeLocaleTable = new Hashtable();

        // 카운트 얻어오기.
        string tableName = "Temple";
        int rowCount = localeTable.GetRowCount(tableName);

        if (rowCount < 0)
        {
            UnityEngine.Debug.Log("rowCount is " + rowCount);
        }

        if (localeTable != null)
        {
            for (int i = 1; i < rowCount; i++)
            {
                // 데이터.
                string key = localeTable.GetStringFromTable(tableName, "KeyString", i);
                string viking_explanation = localeTable.GetStringFromTable(tableName, "Viking_Explanation", i);
                string skill1 = localeTable.GetStringFromTable(tableName, "Skill1", i);
                string skill2 = localeTable.GetStringFromTable(tableName, "Skill2", i);

                TempleLocale keyStringLocale = new TempleLocale(key, viking_explanation, skill1, skill2);
                templeLocaleTable.Add(key, keyStringLocale);
            }
        }
    }

    /// <summary>
    /// 아이템 로케일 테이블 로드.
    /// </summary>
    private void LoadItemLocaleTable()
    {
        // 테이블 생성.
        itemLocaleTable = new Hashtable();

        // 카운트 얻어오기.
        string tableName = "Item";
        int rowCount = localeTable.GetRowCount(tableName);

        if (rowCount < 0)
        {
            UnityEngine.Debug.Log("rowCount is " + rowCount);
        }

        if (localeTable != null)
        {
            for (int i = 1; i < rowCount; i++)
            {
                // 데이터.
                int itemIndex = localeTable.GetIntFromTable(tableName, "ItemIndex", i);
                string key = localeTable.GetStringFromTable(tableName, "KeyString", i);
                string name = localeTable.GetStringFromTable(tableName, "Name", i);
                string explanation = localeTable.GetStringFromTable(tableName, "Explanation", i);
                ItemLocale itemLocale = new ItemLocale(itemIndex, key, name, explanation);
                itemLocaleTable.Add(key, itemLocale);
            }
        }
    }

    /// <summary>
    /// 금지어 파일
    /// </summary>
    void LoadFilter()
    {
        // GetEtc never returns null for a missing row, so explanation is at least an empty string
        // here; RemoveEmptyEntries drops the blanks left by doubled or trailing commas, so "a,,b,"
        // gives two words.
        string filterWord = GetEtc(DEF_GET_FILTER_WORD_FROM_ETC).explanation;
        m_filterWords = filterWord.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
    }


    /// <summary>
    /// 금지어 단어에서 주소만 따오는 함수.
    /// </summary>
    /// <returns>The middle string.</returns>
    /// <param name="str">String.</param>
    /// <param name="begin">Begin.</param>
    /// <param name="end">End.</param>
    public static string GetMiddleString(string str, string begin, string end)
    {
        // Returns null for null or empty input and also when begin is not found; for "x[ab]y" with
        // "[" and "]" it cuts after the "[" found at index 1 to get "ab]y", then keeps text up to
        // "]" to return "ab"; if end is missing, everything after begin is returned.
        if (string.IsNullOrEmpty(str))
            return null;

        string str2 = null;
        if (str.IndexOf(begin) > -1)
        {
            str = str.Substring(str.IndexOf(begin) + begin.Length);
            if (str.IndexOf(end) > -1)
            {
                str2 = str.Substring(0, str.IndexOf(end));
            }
            else
            {
                str2 = str;
            }
        }
        return str2;
    }

    /// <summary>
    /// 금지어 단어가 있는지 없는지 확인.
    /// </summary>
    /// <returns><c>true</c>, if filter right was ised, <c>false</c> otherwise.</returns>
    /// <param name="str">String.</param>
    public bool IsFilterRight(string str)
    {
        // Returns true on the first forbidden word found as a substring; string.Contains is
        // ordinal and case-sensitive, so "Bad" does not match the word "bad", and an empty word
        // list always yields false.
        foreach (string word in m_filterWords)
        {
            if (str.Contains(word))
                return true;
        }

        return false;
    }

    /// <summary>
    /// 금지어 단어를 바꾸어주는 함수
    /// </summary>
    /// <returns>The filter word.</returns>
    /// <param name="input">Input.</param>
    public  string ReplaceFilterWord(string input)
    {
        //변경해달라고 한 부분.
        System.Text.Encoding ecoding_1 = System.Text.Encoding.UTF8;
        System.Text.Encoding ecoding_2 = System.Text.Encoding.UTF8;

        // The UTF-8 round trip leaves well-formed text unchanged; a lone surrogate half is
        // replaced by U+FFFD through Encoding.UTF8's default replacement fallback.
        byte[] byteString = ecoding_1.GetBytes(input);
        input = ecoding_2.GetString(byteString);

        string output = input;
        // Words are replaced one after another in list order, each occurrence by as many asterisks
        // as the word has UTF-16 units; with words "ab" and "b", the input "abc" becomes "**c" and
        // the later "b" finds nothing left to replace.
        foreach (string word in m_filterWords)
        {
            output = output.Replace(word, getAddString("*", word.Length));
        }
        return output;
    }

    /// <summary>
    /// 특수문자 입력 횟수
    /// </summary>
    /// <returns>The add string.</returns>
    /// <param name="input">Input.</param>
    /// <param name="num">Number.</param>
    private string getAddString(string input, int num)
    {
        // Starts from an empty string and appends input num times, so ("*", 3) gives "***" and a
        // num of zero or less gives "".
        string outStr = new string(' ', 0);
        for (int i = 0; i < num; i++)
        {
            outStr += input;
        }
        return outStr;
    }


    /// <summary>
    /// 기타 로케일 테이블 로드.
    /// </summary>
    private void LoadEtcLocaleTable()
    {
        // 테이블 생성.
        etcLocaleTable = new Hashtable();

        // 카운트 얻어오기.
        string tableName = "Etc";
        int rowCount = localeTable.GetRowCount(tableName);

        if (rowCount < 0)
        {
            UnityEngine.Debug.Log("rowCount is " + rowCount);
        }

        if (localeTable != null)
        {
            for (int i = 1; i < rowCount; i++)
            {
                // 데이터.
                int index = localeTable.GetIntFromTable(tableName, "Index", i);
                string explanation = localeTable.GetStringFromTable(tableName, "Explanation", i);
                EtcLocale etcLocale = new EtcLocale(index, explanation);
                // Etc rows are keyed by their Index column; GetEtc(int), LoadFilter and the
                // profile fallbacks all read from this table.
                etcLocaleTable.Add(index, etcLocale);
            }
        }
    }

    /// <summary>
    /// 프로필 테이블 로드.
    /// </summary>
    private void LoadProfileTable()
    {
        // 테이블 생성.
        locationList = new Dictionary<int, string>();
        ageList = new Dictionary<int, string>();
        hobbyList = new Dictionary<int, string>();

        // 카운트 얻어오기.
        string tableName = "Profile";
        int rowCount = localeTable.GetRowCount(tableName);

        if (rowCount < 0)
        {
            UnityEngine.Debug.Log("rowCount is " + rowCount);
        }

        if (localeTable != null)
        {
            for (int i = 1; i < rowCount; i++)
            {
                string location = localeTable.GetStringFromTable(tableName, "Location", i);
                string age = localeTable.GetStringFromTable(tableName, "Age", i);
                string hobby = localeTable.GetStringFromTable(tableName, "hobby", i);

                // A row counts for a list only where its cell is not the text "null", so
                // GetLocationCount and the other count getters may be smaller than the largest
                // key; with rows 1 to 3 and row 2 holding "null", the keys are 1 and 3 and the
                // count is 2.
                if(location != "null")
                    locationList.Add(i, location);

                if(age != "null")
                    ageList.Add(i, age);

                if(hobby != "null")
                    hobbyList.Add(i, hobby);
            }
        }
    }

    /// <summary>
    /// 미니 프로필 테이블 로드.
    /// </summary>
    private void LoadMiniProfileTable()
    {
        // 테이블 생성.
        miniProfileList = new Dictionary<string, string>();

        // 카운트 얻어오기.
        string tableName = "MiniProfile";
        int rowCount = localeTable.GetRowCount(tableName);

        if (rowCount < 0)
        {
            UnityEngine.Debug.Log("rowCount is " + rowCount);
        }

        if (localeTable != null)
        {
            for (int i = 1; i < rowCount; i++)
            {
                string keyString = localeTable.GetStringFromTable(tableName, "KeyString", i);
                string Name = localeTable.GetStringFromTable(tableName, "Name", i);
                // Dictionary.Add throws ArgumentException on a repeated KeyString, which aborts
                // Init.
                miniProfileList.Add(keyString, Name);
            }
        }
    }

    /// <summary>
    /// NPC 이름 테이블 로드.
    /// </summary>
    private void LoadNpcNameTable()
    {
        // 테이블 생성.
        npcName = new Dictionary<UInt32, string>();

        // 카운트 얻어오기.
        string tableName = "Npc";
        int rowCount = localeTable.GetRowCount(tableName);

        if (rowCount < 0)
        {
            UnityEngine.Debug.Log("rowCount is " + rowCount);
        }

        if (localeTable != null)
        {
            for (int i = 1; i < rowCount; i++)
            {
                // In C#'s default unchecked context a negative Index wraps around when cast to
                // UInt32, so -1 becomes 4294967295.
                UInt32 index = (UInt32)localeTable.GetIntFromTable(tableName, "Index", i);
                string key = localeTable.GetStringFromTable(tableName, "NpcName", i);

                npcName.Add(index, key);
            }
        }
    }

    /// <summary>
    /// 기타정보 테이블 로드.
    /// </summary>
    private void LoadInfomationEtcTable()
    {
        // 테이블 생성.
        infomationEtcLocaleTable = new Hashtable();

        // 카운트 얻어오기.
        string tableName = "InfomationEtc";
        int rowCount = localeTable.GetRowCount(tableName);

        if (rowCount < 0)
        {
            UnityEngine.Debug.Log("rowCount is " + rowCount);
        }

        if (localeTable != null)
        {
            for (int i = 1; i < rowCount; i++)
            {
                // 데이터.
                int index = localeTable.GetIntFromTable(tableName, "Index", i);
                string explanation = localeTable.GetStringFromTable(tableName, "Explanation", i);
                EtcInfomationLocale etcLocale = new EtcInfomationLocale(index, explanation);
                infomationEtcLocaleTable.Add(index, etcLocale);
            }
        }
    }

    /// <summary>
    /// 건축 정보 테이블 로드.
    /// </summary>
    private void LoadBuildInfomationTable()
    {
        // 테이블 생성.
        BuildInfoLocaleTable = new Hashtable();

        // 카운트 얻어오기.
        string tableName = "BuildInfomation";
        int rowCount = localeTable.GetRowCount(tableName);

        if (rowCount < 0)
        {
            UnityEngine.Debug.Log("rowCount is " + rowCount);
        }

        if (localeTable != null)
        {
            for (int i = 1; i < rowCount; i++)
            {
                // 데이터.
                string key = localeTable.GetStringFromTable(tableName, "KeyString", i);
                string explanation = localeTable.GetStringFromTable(tableName, "Explanation", i);
                BuildInfomation etcLocale = new BuildInfomation(key, explanation);
                BuildInfoLocaleTable.Add(key, etcLocale);
            }
        }
    }

    /// <summary>
    /// 기타 키스트링 테이블 로드.
    /// </summary>
    private void LoadEtcKeyStringTable()
    {
        // 테이블 생성.
        etcKeyStringLocaleTable = new Hashtable();

        // 카운트 얻어오기.
        string tableName = "EtcKeyString";
        int rowCount = localeTable.GetRowCount(tableName);

        if (rowCount < 0)
        {
            UnityEngine.Debug.Log("rowCount is " + rowCount);
        }

        if (localeTable != null)
        {
            for (int i = 1; i < rowCount; i++)
            {
                // 데이터.
                string key = localeTable.GetStringFromTable(tableName, "KeyString", i);
                string explanation = localeTable.GetStringFromTable(tableName, "Explanation", i);
                string guide = localeTable.GetStringFromTable(tableName, "Guide", i);
                EtcKeyStringLocale etcKeyStringLocale = new EtcKeyStringLocale(key, explanation, guide);
                etcKeyStringLocaleTable.Add(key, etcKeyStringLocale);
            }
        }
    }

    /// <summary>
    /// 함선안에 있는 텍스트에 들어가는 정보.
    /// </summary>
    private void LoadShipInfoTable()
    {
        // 테이블 생성.
        shipInfoTable = new Hashtable();

        // 카운트 얻어오기.
        string tableName = "ShipText";
        int rowCount = localeTable.GetRowCount(tableName);

        if (rowCount < 0)
        {
            UnityEngine.Debug.Log("rowCount is " + rowCount);
        }

        if (localeTable != null)
        {
            for (int i = 1; i < rowCount; i++)
            {
                // 데이터.
                int index = localeTable.GetIntFromTable(tableName, "Index", i);
                string key = localeTable.GetStringFromTable(tableName, "KeyString", i);
                string explanation = localeTable.GetStringFromTable(tableName, "Explanation", i);
                ShipInfomation etcKeyStringLocale = new ShipInfomation(index, key, explanation);
                // Entries are keyed by KeyString; the Index column is kept only inside
                // ShipInfomation.
                shipInfoTable.Add(key, etcKeyStringLocale);
            }
        }
    }

    /// <summary>
    /// 팁 테이블 로드.
    /// </summary>
    private void LoadTipTable()
    {
        // 테이블 생성.
        tipTable = new Hashtable();

        // 카운트 얻어오기.
        string tableName = "TipData";
        int rowCount = localeTable.GetRowCount(tableName);

        if (rowCount < 0)
        {
            UnityEngine.Debug.Log("rowCount is " + rowCount);
        }

        if (localeTable != null)
        {
            for (int i = 1; i < rowCount; i++)
            {
                // 데이터.
                int index = localeTable.GetIntFromTable(tableName, "Index", i);
                string explanation = localeTable.GetStringFromTable(tableName, "Coment", i);
                // Tips are stored as bare strings keyed by Index, and GetTipData assumes these
                // indexes run from 1 to the tip count.
                tipTable.Add(index, explanation);
            }
        }
    }

    /// <summary>
    /// 푸시 디스크립션 로드.
    /// </summary>
    private void LoadPushDesc()
    {
        // 테이블 생성.
        pushDesc = new Hashtable();

        // 카운트 얻어오기.
        string tableName = "PushDesc";
        int rowCount = localeTable.GetRowCount(tableName);
        // Set before the negative check, so a negative count is stored as is.
        pushDecsCount = rowCount;
        if (rowCount < 0)
        {
            UnityEngine.Debug.Log("rowCount is " + rowCount);
        }

        if (localeTable != null)
        {
            for (int i = 1; i < rowCount; i++)
            {
                // 데이터.
                string key = localeTable.GetStringFromTable(tableName, "keystring", i);
                string crop = localeTable.GetStringFromTable(tableName, "cropitem", i);
                string desc = localeTable.GetStringFromTable(tableName, "description", i);
                string sound = localeTable.GetStringFromTable(tableName, "sound", i);
                // The row position i is passed as the first constructor argument, so two loads of
                // the same sheet give each keystring the same number.
                PushDesc pdesc = new PushDesc(i, key, crop, desc, sound);
                pushDesc.Add(key, pdesc);
            }
        }
    }

    /// <summary>
    /// 푸시 디스크립션 키스트링으로 가져오기.
    /// </summary>
    /// <returns>The push desc.</returns>
    /// <param name="keystring">Keystring.</param>
    public PushDesc GetPushDesc(string keystring)
    {
        // A missing key yields a freshly constructed PushDesc rather than null; callers that must
        // tell the two apart use GetPushDescExist.
        if (pushDesc.ContainsKey(keystring))
        {
            return (PushDesc)pushDesc[keystring];
        }
        else
        {
            return new PushDesc();
        }
    }

    /// <summary>
    /// 푸시 디스크립션 존재유무.
    /// </summary>
    /// <returns><c>true</c>, if push desc exist was gotten, <c>false</c> otherwise.</returns>
    /// <param name="keystring">Keystring.</param>
    public bool GetPushDescExist(string keystring)
    {
        if (pushDesc.ContainsKey(keystring))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 함선텍스트 정보 가져오기.
    /// </summary>
    /// <returns>The ship text string.</returns>
    /// <param name="keyString">Key string.</param>
    public string GetShipTextString(string keyString)
    {
        // Unlike most getters here, a missing key returns null instead of an empty object.
        if (shipInfoTable.Contains(keyString))
        {
            return ((ShipInfomation)shipInfoTable[keyString]).explanation;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 건축정보 가져오기.
    /// </summary>
    /// <returns>The build info.</returns>
    /// <param name="keystring">Keystring.</param>
    public BuildInfomation GetBuildInfo(string keystring)
    {
        if (BuildInfoLocaleTable.Contains(keystring))
        {
            return (BuildInfomation)BuildInfoLocaleTable[keystring];
        }
        else
        {
            return new BuildInfomation();
        }
    }

    /// <summary>
    /// 인포메이션 가져오기.
    /// </summary>
    /// <returns>The info.</returns>
    /// <param name="index">Index.</param>
    public EtcInfomationLocale GetInfo(int index)
    {
        // The Hashtable holds boxed int keys, and Contains boxes the argument the same way, so
        // equal int values match.
        if (infomationEtcLocaleTable.Contains(index))
        {
            return (EtcInfomationLocale)infomationEtcLocaleTable[index];
        }
        else
        {
            return new EtcInfomationLocale();
        }
    }

    /// <summary>
    /// 기타문제 가저오기.
    /// </summary>
    /// <returns>The etc.</returns>
    /// <param name="index">Index.</param>
    public EtcLocale GetEtc(int index)
    {
        if (etcLocaleTable.Contains(index))
        {
            return (EtcLocale)etcLocaleTable[index];
        }
        else
        {
            // A missing index yields index 0 with an empty string, never null, which lets callers
            // read .explanation directly.
            return new EtcLocale(0, string.Empty);
        }
    }

    /// <summary>
    /// NPC 이름을 index로 가져오기.
    /// </summary>
    /// <returns>The npc name.</returns>
    /// <param name="index">Index.</param>
    public string GetNpcName(System.UInt32 index)
    {
        if (npcName.ContainsKey(index))
        {
            return npcName[index];
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// 지역 인덱스로 부터 텍스트 얻어오기.
    /// </summary>
    /// <returns>The location.</returns>
    /// <param name="index">Index.</param>
    public string GetLocation(int index)
    {
        if(locationList.ContainsKey(index))
        {
            return locationList[index];
        }
        else
        {
            // A missing location falls back to the text of Etc row 50845; GetMiniProfileName,
            // GetHobby and GetAge use the same fallback, so an unknown key shows that text rather
            // than an empty string.
            return GetEtc(50845).explanation;
        }
    }

    /// <summary>
    /// 지역 리스트의 총 갯수를 리턴합니다..
    /// </summary>
    /// <returns>The location count.</returns>
    public int GetLocationCount()
    {
        // Counts only loaded entries, not the largest index, because rows with "null" cells are
        // skipped.
        return locationList.Count;
    }

    /// <summary>
    /// 미니 프로필 텍스트 가져오기.
    /// </summary>
    /// <returns>The mini profile name.</returns>
    /// <param name="keystring">Keystring.</param>
    public string GetMiniProfileName(string keystring)
    {
        if(miniProfileList.ContainsKey(keystring))
        {
            return miniProfileList[keystring];
        }
        else
        {
            return GetEtc(50845).explanation;
        }
    }

    /// <summary>
    /// 취미 인덱스로 부터 텍스트 얻어오기.
    /// </summary>
    /// <returns>The hobby.</returns>
    /// <param name="index">Index.</param>
    public string GetHobby(int index)
    {
        if(hobbyList.ContainsKey(index))
        {
            return hobbyList[index];
        }
        else
        {
            return GetEtc(50845).explanation;
        }
    }

    /// <summary>
    /// 취미 리스트의 총 갯수를 리턴합니다.
    /// </summary>
    /// <returns>The hobby count.</returns>
    public int GetHobbyCount()
    {
        return hobbyList.Count;
    }

    /// <summary>
    /// 나이 인덱스로 부터 텍스트 얻어오기.
    /// </summary>
    /// <returns>The age.</returns>
    /// <param name="index">Index.</param>
    public string GetAge(int index)
    {
        if(ageList.ContainsKey(index))
        {
            return ageList[index];
        }
        else
        {
            return GetEtc(50845).explanation;
        }
    }

    /// <summary>
    /// 나이 리스트의 갯수를 리턴합니다.
    /// </summary>
    /// <returns>The age count.</returns>
    public int GetAgeCount()
    {
        return ageList.Count;
    }

    /// <summary>
    /// Keystring 정보 Key값으로 Set 가져오기.
    /// </summary>
    /// <returns>The etc.</returns>
    /// <param name="keyString">Key string.</param>
    public EtcKeyStringLocale GetEtc(string keyString)
    {
        if (etcKeyStringLocaleTable.Contains(keyString))
        {
            return (EtcKeyStringLocale)etcKeyStringLocaleTable[keyString];
        }
        else
        {
            return new EtcKeyStringLocale();
        }
    }

    /// <summary>
    /// 아이템 정보 인덱스값으로 Set 가져오기.
    /// </summary>
    /// <returns>The item.</returns>
    /// <param name="index">Index.</param>
    public ItemLocale GetItem(int index)
    {
        // A linear scan over every item, because the table is keyed by string; if several items
        // share an index, Hashtable enumeration order decides which one is returned.
        foreach(DictionaryEntry entry in itemLocaleTable )
        {
            ItemLocale item = (ItemLocale)entry.Value;
            if(item.index == index)
            {
                return item;
            }
        }
        // An unknown index yields a default ItemLocale, not null.
        return new ItemLocale();
    }

    /// <summary>
    /// 아이템 정보 Key값으로 Set 가져오기.
    /// </summary>
    /// <returns>The item.</returns>
    /// <param name="keyString">Key string.</param>
    public ItemLocale GetItem(string keyString)
    {
        if (itemLocaleTable.Contains(keyString))
        {
            return (ItemLocale)itemLocaleTable[keyString];
        }
        else
        {
            return new ItemLocale();
        }
    }

    /// <summary>
    /// 성전 Set 가져오기.
    /// </summary>
    /// <returns>The temple.</returns>
    /// <param name="keyString">Key string.</param>
    public TempleLocale GetTemple(string keyString)
    {
        if (templeLocaleTable.Contains(keyString))
        {
            return (TempleLocale)templeLocaleTable[keyString];
        }
        else
        {
            return new TempleLocale();
        }
    }

    /// <summary>
    /// 만들기 Set 가져오기.
    /// </summary>
    /// <returns>The making.</returns>
    /// <param name="index">Index.</param>
    public MakingLocale GetMaking(int index)
    {
        if (makingLocaleTable.Contains(index))
        {
            return (MakingLocale)makingLocaleTable[index];
        }
        else
        {
            return new MakingLocale();
        }
    }

    /// <summary>
    /// KeyString Set 가져오기.
    /// </summary>
    /// <returns>The key string locale.</returns>
    /// <param name="keyString">Key string.</param>
    public KeyStringLocale GetKeyStringLocale(string keyString)
    {
        if (keyStringLocaleTable.Contains(keyString))
        {
            return (KeyStringLocale)keyStringLocaleTable[keyString];
        }
        else
        {
            return new KeyStringLocale();
        }
    }

    /// <summary>
    /// 팁 Set 가져오기.
    /// </summary>
    /// <returns>The tip data.</returns>
    public string GetTipData()
    {
        // Unity's integer Random.Range excludes the maximum, so with 3 tips it picks 1, 2 or 3;
        // the result is null whenever the picked index has no entry.
        int rand = UnityEngine.Random.Range(1, tipTable.Count + 1);
        return (string)tipTable[rand];
    }

    public string GetTipData(int idx)
    {
        // The Hashtable indexer returns null for an absent key, so an unknown idx yields null
        // rather than throwing.
        return (string)tipTable[idx];
    }

    /// <summary>
    /// \u 형식 문자열을 변환한다.
    /// </summary>
    public static string DecodeEncodeNonAsciiChars(string value)
    {
        // Each backslash-u followed by exactly four letters or digits becomes one char, so the
        // escape for 00e9 becomes "é"; shorter sequences are left in the text unchanged.
        return Regex.Replace(value, @"\\u(?<Value>[a-zA-Z0-9]{4})", tm); 
    }
}
