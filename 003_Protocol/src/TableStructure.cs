/*
 * Defines the record and list types that System.Xml.Serialization.XmlSerializer reads from and
 * writes to XML tables, all nested inside TableStructure. Each record class maps its public fields
 * one-to-one onto XML attributes, and each list class wraps one named array element of those
 * records. Every list class except Shop_Structures uses Data as its root element. On load,
 * XmlSerializer builds each record from its attributes, gathers the records into an array, and
 * assigns that array through the list's List setter, which copies it into the private m_List. Each
 * read of List returns a new array copied from m_List. No type here opens files, indexes records
 * or checks values, so callers create the serializer, supply the stream and search the returned
 * arrays themselves.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// Has no fields or properties of its own and only scopes the nested types. Code outside refers to
/// them as TableStructure.QuestDataList and so on, and a serializer is built for one of those
/// nested types.
/// </summary>
public class TableStructure
{
    public TableStructure()
    {

    }
    /// <summary>
    /// Reads a document shaped Data, then QuestTables, then QuestTable children, each of which
    /// becomes one QuestData. The records keep document order. Records sharing a RefID are all
    /// kept, because nothing here removes duplicates or indexes by key.
    /// </summary>
    [XmlRoot("Data")]
    public class QuestDataList
    {
        /// <summary>
        /// Starts null and gets a value only when the List setter runs, so until then the List
        /// getter throws NullReferenceException. That includes any instance built with the empty
        /// constructor and then serialized. The same holds for the m_List field of every list class
        /// in this file.
        /// </summary>
        private List<QuestData> m_List = null;
        /// <summary>
        /// The getter calls ToArray on each read. Replacing an entry in the returned array leaves
        /// m_List unchanged, but the QuestData objects are shared references, so editing their
        /// fields changes the stored records. The setter copies the incoming array into a new List,
        /// and a null argument makes the List constructor throw ArgumentNullException.
        /// </summary>
        [XmlArrayAttribute("QuestTables")]
        [XmlArrayItem("QuestTable")]
        public QuestData[] List { get { return m_List.ToArray(); } set { m_List = new List<QuestData>(value); } }
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the root object, and
        /// this one provides it. It leaves m_List null until deserialization assigns List.
        /// </summary>
        public QuestDataList(){ }
        /// <summary>
        /// This runs on the finalizer thread at an undefined time after the object becomes
        /// unreachable. It calls Clear on m_List only when List was assigned.
        /// </summary>
        ~QuestDataList(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// [Serializable] affects only runtime formatters such as BinaryFormatter. XmlSerializer
	/// ignores it and uses the Xml attributes on the fields. XmlRoot("QuestTable") names the
	/// element only when a single QuestData is serialized as the document root. Inside
	/// QuestDataList, XmlArrayItem supplies the item name.
	/// </summary>
	[Serializable] 
    [XmlRoot("QuestTable")]
    public class QuestData
    { 
        /// <summary>
        /// Every field is read from the attribute named in its XmlAttribute, and the match is
        /// case-sensitive. An absent attribute leaves the field at its default, 0 for numbers and
        /// null for strings. Numbers are parsed in invariant form, so RefID="-1",
        /// RefID="4294967296" or RefID="" makes the whole Deserialize call fail with
        /// InvalidOperationException instead of skipping the record.
        /// </summary>
        [XmlAttribute("RefID")]
        public uint RefID; 
        [XmlAttribute("Title")]
        public string Title; 
        [XmlAttribute("Summary")]
        public string Summary; 
        [XmlAttribute("MinLevel")]
        public uint MinLevel; 
        /// <summary>
        /// ForceStart is a signed int, while MinLevel and MaxLevel are uint. ForceStart="-1"
        /// therefore parses, and MinLevel="-1" fails the load.
        /// </summary>
        [XmlAttribute("ForceStart")]
        public int ForceStart; 
        [XmlAttribute("IndiName")]
        public string IndiName; 
        [XmlAttribute("MaxLevel")]
        public uint MaxLevel; 
        /// <summary>
        /// PreQ and Repeat are plain uint values. Nothing here links PreQ to another record's RefID
        /// or checks that such a record exists.
        /// </summary>
        [XmlAttribute("PreQ")]
        public uint PreQ; 
        [XmlAttribute("Repeat")]
        public uint Repeat; 
        /// <summary>
        /// The three start slots pair by suffix: StartNPC1 goes with StartDlg1, StartNPC2 with
        /// StartDlg2, and StartNPC3 with StartDlg3. A slot whose attributes are left out reads as 0
        /// and null.
        /// </summary>
        [XmlAttribute("StartNPC1")]
        public uint StartNPC1; 
        [XmlAttribute("StartDlg1")]
        public string StartDlg1; 
        [XmlAttribute("StartNPC2")]
        public uint StartNPC2; 
        [XmlAttribute("StartDlg2")]
        public string StartDlg2; 
        [XmlAttribute("StartNPC3")]
        public uint StartNPC3; 
        [XmlAttribute("StartDlg3")]
        public string StartDlg3; 
        /// <summary>
        /// The end slots follow the same pattern as the start slots. EndNPCn pairs with EndDlgn for
        /// n from 1 to 3, with the same defaults when absent.
        /// </summary>
        [XmlAttribute("EndNPC1")]
        public uint EndNPC1; 
        [XmlAttribute("EndDlg1")]
        public string EndDlg1; 
        [XmlAttribute("EndNPC2")]
        public uint EndNPC2; 
        [XmlAttribute("EndDlg2")]
        public string EndDlg2; 
        [XmlAttribute("EndNPC3")]
        public uint EndNPC3; 
        [XmlAttribute("EndDlg3")]
        public string EndDlg3; 
        /// <summary>
        /// The goal fields come in three groups with suffix 1, 2 or 3. Each group has the same
        /// fourteen attributes, from GoalTitle to GoalPearl. The icon position attributes put the
        /// suffix before the axis, as in QuestIcon1X, so QuestIconX1 in the XML would be ignored
        /// and leave the field 0.
        /// </summary>
        [XmlAttribute("GoalTitle1")]
        public string GoalTitle1; 
        [XmlAttribute("Guide1")]
        public string Guide1; 
        [XmlAttribute("QuestIcon1")]
        public uint QuestIcon1; 
        [XmlAttribute("IconIndex1")]
        public int IconIndex1; 
        [XmlAttribute("QuestIcon1X")]
        public int QuestIcon1X; 
        [XmlAttribute("QuestIcon1Y")]
        public int QuestIcon1Y; 
        /// <summary>
        /// Type1, GoalID1 and GoodsID1 are strings and are stored verbatim. A list such as "3,5"
        /// stays one string with no splitting or numeric parsing here.
        /// </summary>
        [XmlAttribute("Type1")]
        public string Type1; 
        [XmlAttribute("GoalID1")]
        public string GoalID1; 
        [XmlAttribute("DirectGoal1")]
        public uint DirectGoal1; 
        [XmlAttribute("GoalTap1")]
        public uint GoalTap1; 
        [XmlAttribute("GoodsID1")]
        public string GoodsID1; 
        /// <summary>
        /// MoveTime1 is a float parsed in invariant culture, so "1.5" reads as 1.5 on any system
        /// locale while "1,5" fails the load.
        /// </summary>
        [XmlAttribute("MoveTime1")]
        public float MoveTime1; 
        [XmlAttribute("GoalCost1")]
        public uint GoalCost1; 
        /// <summary>
        /// GoalPearl1 is signed and GoalCost1 is unsigned, so GoalPearl1="-10" parses while
        /// GoalCost1="-10" fails.
        /// </summary>
        [XmlAttribute("GoalPearl1")]
        public int GoalPearl1; 
        /// <summary>
        /// The second goal group mirrors the first exactly, with suffix 2 and the same types and
        /// defaults.
        /// </summary>
        [XmlAttribute("GoalTitle2")]
        public string GoalTitle2; 
        [XmlAttribute("Guide2")]
        public string Guide2; 
        [XmlAttribute("QuestIcon2")]
        public uint QuestIcon2; 
        [XmlAttribute("IconIndex2")]
        public int IconIndex2; 
        [XmlAttribute("QuestIcon2X")]
        public int QuestIcon2X; 
        [XmlAttribute("QuestIcon2Y")]
        public int QuestIcon2Y; 
        [XmlAttribute("Type2")]
        public string Type2; 
        [XmlAttribute("GoalID2")]
        public string GoalID2; 
        [XmlAttribute("DirectGoal2")]
        public uint DirectGoal2; 
        [XmlAttribute("GoalTap2")]
        public uint GoalTap2; 
        [XmlAttribute("GoodsID2")]
        public string GoodsID2; 
        [XmlAttribute("MoveTime2")]
        public float MoveTime2; 
        [XmlAttribute("GoalCost2")]
        public uint GoalCost2; 
        [XmlAttribute("GoalPearl2")]
        public int GoalPearl2; 
        /// <summary>
        /// The third goal group mirrors the first, with suffix 3. There is no fourth group, so a
        /// GoalTitle4 attribute would be ignored.
        /// </summary>
        [XmlAttribute("GoalTitle3")]
        public string GoalTitle3; 
        [XmlAttribute("Guide3")]
        public string Guide3; 
        [XmlAttribute("QuestIcon3")]
        public uint QuestIcon3; 
        [XmlAttribute("IconIndex3")]
        public int IconIndex3; 
        [XmlAttribute("QuestIcon3X")]
        public int QuestIcon3X; 
        [XmlAttribute("QuestIcon3Y")]
        public int QuestIcon3Y; 
        [XmlAttribute("Type3")]
        public string Type3; 
        [XmlAttribute("GoalID3")]
        public string GoalID3; 
        [XmlAttribute("DirectGoal3")]
        public uint DirectGoal3; 
        [XmlAttribute("GoalTap3")]
        public uint GoalTap3; 
        [XmlAttribute("GoodsID3")]
        public string GoodsID3; 
        [XmlAttribute("MoveTime3")]
        public float MoveTime3; 
        [XmlAttribute("GoalCost3")]
        public uint GoalCost3; 
        [XmlAttribute("GoalPearl3")]
        public int GoalPearl3; 
        /// <summary>
        /// Exp through IconY are all uint and appear once per record, unlike the suffixed groups.
        /// None of them accepts negative text.
        /// </summary>
        [XmlAttribute("Exp")]
        public uint Exp; 
        [XmlAttribute("Gold")]
        public uint Gold; 
        [XmlAttribute("Heart")]
        public uint Heart; 
        [XmlAttribute("Pearl")]
        public uint Pearl; 
        [XmlAttribute("ItemCategory")]
        public uint ItemCategory; 
        [XmlAttribute("ItemID")]
        public uint ItemID; 
        [XmlAttribute("ItemValue")]
        public uint ItemValue; 
        [XmlAttribute("IconIndex")]
        public uint IconIndex; 
        [XmlAttribute("IconX")]
        public uint IconX; 
        [XmlAttribute("IconY")]
        public uint IconY; 
    }

    /// <summary>
    /// Reads Data, then UpgradeDatas, then UpgradeData children. The order of XmlArrayItem and
    /// XmlArrayAttribute inside one bracket does not change the mapping.
    /// </summary>
    [XmlRoot("Data")]
    public class HeroUpgradeDataList
    {
        private List<HeroUpgradeData> m_List = null;
        /// <summary>
        /// Each access to List copies the whole list. A loop that reads List.Length and List[i] on
        /// every pass copies the array twice per iteration, so callers should read List once into a
        /// local array.
        /// </summary>
        [XmlArrayItem("UpgradeData"), XmlArrayAttribute("UpgradeDatas")] 
        public HeroUpgradeData[] List { get { return m_List.ToArray(); } set { m_List = new List<HeroUpgradeData>(value); } }
        public HeroUpgradeDataList(){ }
        /// <summary>
        /// Same finalizer as QuestDataList. Because a finalizer is declared, each instance goes
        /// through the finalization queue before its memory is reclaimed.
        /// </summary>
        ~HeroUpgradeDataList(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// Records are not keyed by UpgradeLevel. Finding the entry for a level means scanning the
	/// array returned by List, and duplicate levels are all kept.
	/// </summary>
	[Serializable] 
    [XmlRoot("UpgradeData")]
    public class HeroUpgradeData
    { 
        [XmlAttribute("UpgradeLevel")]
        public uint UpgradeLevel; 
        [XmlAttribute("AttackUpgradePrice")]
        public uint AttackUpgradePrice; 
        [XmlAttribute("DefenceUpgradePrice")]
        public uint DefenceUpgradePrice; 
        /// <summary>
        /// The attribute is matched by the exact spelling LimetedLevel. An attribute spelled
        /// differently is ignored and leaves this field 0.
        /// </summary>
        [XmlAttribute("LimetedLevel")]
        public uint LimetedLevel; 
    }

    /// <summary>
    /// Reads Data, then HeroDatas, then HeroData children, with one HeroData per element in
    /// document order.
    /// </summary>
    [XmlRoot("Data")]
    public class HeroDataList
    {
        private List<HeroData> m_List = null;
        [XmlArrayItem("HeroData"), XmlArrayAttribute("HeroDatas")] 
        public HeroData[] List { get { return m_List.ToArray(); } set { m_List = new List<HeroData>(value); } }
        public HeroDataList(){ }
        ~HeroDataList(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("HeroData")]
    public class HeroData
    { 
        /// <summary>
        /// TypeIndex is uint, so a negative value fails the load. It is a plain field, and no
        /// lookup by TypeIndex or KeyString is built here.
        /// </summary>
        [XmlAttribute("TypeIndex")]
        public uint TypeIndex; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("Name")]
        public string Name; 
        [XmlAttribute("HitPoint")]
        public uint HitPoint; 
        [XmlAttribute("Attack")]
        public uint Attack; 
        [XmlAttribute("Defence")]
        public uint Defence; 
        /// <summary>
        /// AttackSpeed, Skill1 and Skill2 are float and use the invariant decimal point. Every
        /// other numeric field in HeroData is uint.
        /// </summary>
        [XmlAttribute("AttackSpeed")]
        public float AttackSpeed; 
        [XmlAttribute("Range")]
        public uint Range; 
        [XmlAttribute("RunSpeed")]
        public uint RunSpeed; 
        /// <summary>
        /// AttackMinRange and AttackMaxRange are separate attributes. Nothing here compares them,
        /// so a record with min greater than max loads as written.
        /// </summary>
        [XmlAttribute("AttackMinRange")]
        public uint AttackMinRange; 
        [XmlAttribute("AttackMaxRange")]
        public uint AttackMaxRange; 
        /// <summary>
        /// BaseHelm, BaseArmor and BaseWeapon hold numbers only. Nothing here resolves them to
        /// EquipmentData or ItemData records.
        /// </summary>
        [XmlAttribute("BaseHelm")]
        public uint BaseHelm; 
        [XmlAttribute("BaseArmor")]
        public uint BaseArmor; 
        [XmlAttribute("BaseWeapon")]
        public uint BaseWeapon; 
        [XmlAttribute("Texture")]
        public string Texture; 
        [XmlAttribute("Skill1")]
        public float Skill1; 
        [XmlAttribute("Skill2")]
        public float Skill2; 
    }

    /// <summary>
    /// Reads Data, then Equipments, then Equipment children.
    /// </summary>
    [XmlRoot("Data")]
    public class EquipmentDataList
    {
        private List<EquipmentData> m_List = null;
        [XmlArrayItem("Equipment"), XmlArrayAttribute("Equipments")] 
        public EquipmentData[] List { get { return m_List.ToArray(); } set { m_List = new List<EquipmentData>(value); } }
        public EquipmentDataList(){ }
        ~EquipmentDataList(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// Apart from the eight string fields, every field of EquipmentData is a signed int, so
	/// negative Pay, Buy or Sell values parse without error.
	/// </summary>
	[Serializable] 
    [XmlRoot("Equipment")]
    public class EquipmentData
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("Name")]
        public string Name; 
        [XmlAttribute("Explanation")]
        public string Explanation; 
        [XmlAttribute("Icon")]
        public string Icon; 
        [XmlAttribute("ObjectName")]
        public string ObjectName; 
        [XmlAttribute("SubObjectName")]
        public string SubObjectName; 
        [XmlAttribute("Category")]
        public int Category; 
        [XmlAttribute("Pay")]
        public int Pay; 
        [XmlAttribute("Buy")]
        public int Buy; 
        [XmlAttribute("Sell")]
        public int Sell; 
        [XmlAttribute("Use")]
        public int Use; 
        /// <summary>
        /// Overlap is a string, so "true", "1" or "Y" are all kept as text with no boolean
        /// conversion here.
        /// </summary>
        [XmlAttribute("Overlap")]
        public string Overlap; 
        [XmlAttribute("Class")]
        public int Class; 
        [XmlAttribute("Part")]
        public int Part; 
        [XmlAttribute("Hp")]
        public int Hp; 
        [XmlAttribute("Atk")]
        public int Atk; 
        [XmlAttribute("Def")]
        public int Def; 
        [XmlAttribute("X")]
        public int X; 
        [XmlAttribute("Y")]
        public int Y; 
        /// <summary>
        /// Both the field and the attribute are spelled imgIndex. Because XML names are
        /// case-sensitive, an attribute named ImgIndex or ImageIndex leaves this field 0.
        /// </summary>
        [XmlAttribute("imgIndex")]
        public int imgIndex; 
    }

    /// <summary>
    /// Uses the same Items and Item element names as the Items class further down, so one document
    /// can be read by either type. Attributes without a matching field are ignored by default, so
    /// reading an ItemData document with Items leaves ItemIndex 0, because ItemData writes Index
    /// rather than ItemIndex.
    /// </summary>
    [XmlRoot("Data")]
    public class ItemDataList
    {
        private List<ItemData> m_List = null;
        [XmlArrayAttribute("Items")]
        [XmlArrayItem("Item")]
        public ItemData[] List { get { return m_List.ToArray(); } set { m_List = new List<ItemData>(value); } }
        public ItemDataList(){ }
        ~ItemDataList(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// XmlRoot("Item") is the same root name that Item uses. A standalone Item element can
	/// therefore be read as either type, with unmatched attributes ignored.
	/// </summary>
	[Serializable] 
    [XmlRoot("Item")]
    public class ItemData
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        /// <summary>
        /// InvenText is placed and styled by TextX, TextY, TextColor and TextSize. Declaring TextY
        /// before TextX has no effect on reading, because XML attribute order does not matter.
        /// </summary>
        [XmlAttribute("InvenText")]
        public string InvenText; 
        [XmlAttribute("TextY")]
        public int TextY; 
        [XmlAttribute("TextX")]
        public int TextX; 
        [XmlAttribute("TextColor")]
        public int TextColor; 
        [XmlAttribute("TextSize")]
        public int TextSize; 
        [XmlAttribute("Name")]
        public string Name; 
        [XmlAttribute("Explanation")]
        public string Explanation; 
        [XmlAttribute("Category")]
        public int Category; 
        [XmlAttribute("Pay")]
        public int Pay; 
        [XmlAttribute("Buy")]
        public int Buy; 
        /// <summary>
        /// IsSell is text, while Sell_Type and Sell are ints. A record can carry any combination of
        /// the three, and nothing here checks them against each other.
        /// </summary>
        [XmlAttribute("IsSell")]
        public string IsSell; 
        [XmlAttribute("Sell_Type")]
        public int Sell_Type; 
        [XmlAttribute("Sell")]
        public int Sell; 
        [XmlAttribute("Use")]
        public int Use; 
        [XmlAttribute("Overlap")]
        public string Overlap; 
        [XmlAttribute("X")]
        public int X; 
        [XmlAttribute("Y")]
        public int Y; 
        [XmlAttribute("ImageIndex")]
        public int ImageIndex; 
        [XmlAttribute("Type")]
        public int Type; 
        /// <summary>
        /// PosX, PosY, PosZ and Scale are ints. A fractional value such as Scale="1.5" fails the
        /// load instead of rounding.
        /// </summary>
        [XmlAttribute("PosX")]
        public int PosX; 
        [XmlAttribute("PosY")]
        public int PosY; 
        [XmlAttribute("PosZ")]
        public int PosZ; 
        [XmlAttribute("Scale")]
        public int Scale; 
        [XmlAttribute("InvenX")]
        public int InvenX; 
        [XmlAttribute("InvenY")]
        public int InvenY; 
    }

    /// <summary>
    /// The array and item element names are lower case here, presents and present. A document using
    /// Presents or Present yields no records or fails to match.
    /// </summary>
    [XmlRoot("Data")]
    public class PresentDataList
    {
        private List<PresentData> m_List = null;
        [XmlArrayAttribute("presents")]
        [XmlArrayItem("present")]
        public PresentData[] List { get { return m_List.ToArray(); } set { m_List = new List<PresentData>(value); } }
        public PresentDataList(){ }
        ~PresentDataList(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("present")]
    public class PresentData
    { 
        [XmlAttribute("Index")]
        public int Index; 
        /// <summary>
        /// itemIndex is lower-camel in both field and attribute. It holds a number only and is not
        /// resolved to an ItemData record here.
        /// </summary>
        [XmlAttribute("itemIndex")]
        public int itemIndex; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("Name")]
        public string Name; 
    }

    /// <summary>
    /// The list class and its array element share the name BuildInfomations, but the root element
    /// is still Data. The document shape is Data, then BuildInfomations, then BuildInfomation.
    /// </summary>
    [XmlRoot("Data")]
    public class BuildInfomations
    {
        private List<BuildInfomation> m_List = null;
        [XmlArrayAttribute("BuildInfomations")]
        [XmlArrayItem("BuildInfomation")]
        public BuildInfomation[] List { get { return m_List.ToArray(); } set { m_List = new List<BuildInfomation>(value); } }
        public BuildInfomations(){ }
        ~BuildInfomations(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// Holds only a KeyString and its Explanation, both strings stored as given. Two records with
	/// the same KeyString are both kept.
	/// </summary>
	[Serializable] 
    [XmlRoot("BuildInfomation")]
    public class BuildInfomation
    { 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("Explanation")]
        public string Explanation; 
    }

    /// <summary>
    /// Reads Data, then EtcKeyStrings, then EtcKeyString. EtcKeyString has the same two fields as
    /// BuildInfomation but is a separate type with different element names.
    /// </summary>
    [XmlRoot("Data")]
    public class EtcKeyStrings
    {
        private List<EtcKeyString> m_List = null;
        [XmlArrayItem("EtcKeyString"), XmlArrayAttribute("EtcKeyStrings")] 
        public EtcKeyString[] List { get { return m_List.ToArray(); } set { m_List = new List<EtcKeyString>(value); } }
        public EtcKeyStrings(){ }
        ~EtcKeyStrings(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("EtcKeyString")]
    public class EtcKeyString
    { 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("Explanation")]
        public string Explanation; 
    }

    /// <summary>
    /// Reads Data, then Etcs, then Etc. Each Etc pairs an int Index with an Explanation string.
    /// </summary>
    [XmlRoot("Data")]
    public class Etcs
    {
        private List<Etc> m_List = null;
        [XmlArrayAttribute("Etcs")]
        [XmlArrayItem("Etc")]
        public Etc[] List { get { return m_List.ToArray(); } set { m_List = new List<Etc>(value); } }
        public Etcs(){ }
        ~Etcs(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("Etc")]
    public class Etc
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("Explanation")]
        public string Explanation; 
    }

    /// <summary>
    /// Reads the same Data, Items and Item shape as ItemDataList but keeps only ItemIndex,
    /// KeyString, Name and Explanation.
    /// </summary>
    [XmlRoot("Data")]
    public class Items
    {
        private List<Item> m_List = null;
        [XmlArrayAttribute("Items")]
        [XmlArrayItem("Item")]
        public Item[] List { get { return m_List.ToArray(); } set { m_List = new List<Item>(value); } }
        public Items(){ }
        ~Items(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("Item")]
    public class Item
    { 
        /// <summary>
        /// The attribute is ItemIndex, not Index. Loading an ItemDataList-style document here
        /// leaves this field 0 for every record.
        /// </summary>
        [XmlAttribute("ItemIndex")]
        public int ItemIndex; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("Name")]
        public string Name; 
        [XmlAttribute("Explanation")]
        public string Explanation; 
    }

    /// <summary>
    /// Reads Data, then KeyStringTables, then KeyStringTable.
    /// </summary>
    [XmlRoot("Data")]
    public class KeyStringTables
    {
        private List<KeyStringTable> m_List = null;
        [XmlArrayItem("KeyStringTable"), XmlArrayAttribute("KeyStringTables")] 
        public KeyStringTable[] List { get { return m_List.ToArray(); } set { m_List = new List<KeyStringTable>(value); } }
        public KeyStringTables(){ }
        ~KeyStringTables(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// KeyString and Explanation are strings, and the other five fields are ints. Speech_Balloon
	/// here is numeric, so text in that attribute fails the load.
	/// </summary>
	[Serializable] 
    [XmlRoot("KeyStringTable")]
    public class KeyStringTable
    { 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("Build_Select")]
        public int Build_Select; 
        [XmlAttribute("Build_Completion")]
        public int Build_Completion; 
        [XmlAttribute("Explanation")]
        public string Explanation; 
        [XmlAttribute("Not_enough")]
        public int Not_enough; 
        [XmlAttribute("Speech_Balloon")]
        public int Speech_Balloon; 
        [XmlAttribute("Completion")]
        public int Completion; 
    }

    /// <summary>
    /// Reads Data, then Makings, then Making.
    /// </summary>
    [XmlRoot("Data")]
    public class Makings
    {
        private List<Making> m_List = null;
        [XmlArrayAttribute("Makings")]
        [XmlArrayItem("Making")]
        public Making[] List { get { return m_List.ToArray(); } set { m_List = new List<Making>(value); } }
        public Makings(){ }
        ~Makings(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("Making")]
    public class Making
    { 
        /// <summary>
        /// Making.Speech_Balloon is a string, unlike the int field of the same name in
        /// KeyStringTable, so the same attribute text is accepted here and may be rejected there.
        /// </summary>
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("Speech_Balloon")]
        public string Speech_Balloon; 
    }

    /// <summary>
    /// Reads Data, then PushDescs, then PushDesc.
    /// </summary>
    [XmlRoot("Data")]
    public class PushDescs
    {
        private List<PushDesc> m_List = null;
        [XmlArrayAttribute("PushDescs")]
        [XmlArrayItem("PushDesc")]
        public PushDesc[] List { get { return m_List.ToArray(); } set { m_List = new List<PushDesc>(value); } }
        public PushDescs(){ }
        ~PushDescs(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// All attribute names in PushDesc are lower case, such as index and keystring. Capitalised
	/// names in the XML leave the fields at their defaults.
	/// </summary>
	[Serializable] 
    [XmlRoot("PushDesc")]
    public class PushDesc
    { 
        [XmlAttribute("index")]
        public int index; 
        [XmlAttribute("keystring")]
        public string keystring; 
        [XmlAttribute("cropitem")]
        public string cropitem; 
        [XmlAttribute("description")]
        public string description; 
        [XmlAttribute("sound")]
        public string sound; 
    }

    /// <summary>
    /// Reads Data, then ShipTexts, then ShipText. Inside the array the element name is ShipText and
    /// comes from XmlArrayItem.
    /// </summary>
    [XmlRoot("Data")]
    public class ShipTexts
    {
        private List<ShipText> m_List = null;
        [XmlArrayItem("ShipText"), XmlArrayAttribute("ShipTexts")] 
        public ShipText[] List { get { return m_List.ToArray(); } set { m_List = new List<ShipText>(value); } }
        public ShipTexts(){ }
        ~ShipTexts(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// XmlRoot("PushDesc") applies only when a single ShipText is serialized as the document root.
	/// A standalone ShipText and a standalone PushDesc then share the element name PushDesc.
	/// </summary>
	[Serializable] 
    [XmlRoot("PushDesc")]
    public class ShipText
    { 
        /// <summary>
        /// index and keystring are lower case, while Explanation is capitalised. Each must match
        /// the XML exactly.
        /// </summary>
        [XmlAttribute("index")]
        public int index; 
        [XmlAttribute("keystring")]
        public string keystring; 
        [XmlAttribute("Explanation")]
        public string Explanation; 
    }

    /// <summary>
    /// Reads Data, then StructureInfos, then StructureInfo. That is the same shape as
    /// StructureInfoDataList, so one file can load into either type, with attributes that lack a
    /// field ignored.
    /// </summary>
    [XmlRoot("Data")]
    public class StructureInfos
    {
        private List<StructureInfo> m_List = null;
        [XmlArrayItem("StructureInfo"), XmlArrayAttribute("StructureInfos")] 
        public StructureInfo[] List { get { return m_List.ToArray(); } set { m_List = new List<StructureInfo>(value); } }
        public StructureInfos(){ }
        ~StructureInfos(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// Of the two types that share this element shape, only this one has friend and ContinueBuild,
	/// and only StructureInfoData has IsSale and IsItemBuild.
	/// </summary>
	[Serializable] 
    [XmlRoot("StructureInfo")]
    public class StructureInfo
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        /// <summary>
        /// NextLevelKey is a string. Nothing here checks that it matches another record's
        /// KeyString, so following it through the array is left to callers.
        /// </summary>
        [XmlAttribute("NextLevelKey")]
        public string NextLevelKey; 
        /// <summary>
        /// sizeX and sizeY are signed ints with no lower bound, so 0 or negative sizes parse as
        /// written.
        /// </summary>
        [XmlAttribute("sizeX")]
        public int sizeX; 
        [XmlAttribute("sizeY")]
        public int sizeY; 
        [XmlAttribute("StructureType")]
        public string StructureType; 
        [XmlAttribute("NextLevelTexture")]
        public string NextLevelTexture; 
        [XmlAttribute("Tech")]
        public int Tech; 
        [XmlAttribute("Level")]
        public int Level; 
        [XmlAttribute("Price")]
        public int Price; 
        [XmlAttribute("Cash")]
        public int Cash; 
        [XmlAttribute("heartpoint")]
        public int heartpoint; 
        [XmlAttribute("friend")]
        public int friend; 
        /// <summary>
        /// SalePercent is a plain int with no range check, so "150" or "-20" loads unchanged.
        /// </summary>
        [XmlAttribute("SalePercent")]
        public int SalePercent; 
        [XmlAttribute("BuildTime")]
        public int BuildTime; 
        /// <summary>
        /// IsSell is text, while SellCost is an int. Nothing here ties one to the other.
        /// </summary>
        [XmlAttribute("IsSell")]
        public string IsSell; 
        [XmlAttribute("SellCost")]
        public int SellCost; 
        [XmlAttribute("Sound")]
        public string Sound; 
        [XmlAttribute("BuildLimit")]
        public int BuildLimit; 
        [XmlAttribute("Push")]
        public int Push; 
        [XmlAttribute("ContinueBuild")]
        public int ContinueBuild; 
    }

    /// <summary>
    /// Reads Data, then Temples, then Temple.
    /// </summary>
    [XmlRoot("Data")]
    public class Temples
    {
        private List<Temple> m_List = null;
        [XmlArrayItem("Temple"), XmlArrayAttribute("Temples")] 
        public Temple[] List { get { return m_List.ToArray(); } set { m_List = new List<Temple>(value); } }
        public Temples(){ }
        ~Temples(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("Temple")]
    public class Temple
    { 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("Viking_Explanation")]
        public string Viking_Explanation; 
        /// <summary>
        /// Temple.Skill1 and Skill2 are strings, unlike HeroData.Skill1 and Skill2, which are
        /// floats. The same attribute name accepts text here and rejects it there.
        /// </summary>
        [XmlAttribute("Skill1")]
        public string Skill1; 
        [XmlAttribute("Skill2")]
        public string Skill2; 
    }

    /// <summary>
    /// Reads Data, then TipDatas, then TipData. Each record pairs an int Index with the attribute
    /// spelled Coment.
    /// </summary>
    [XmlRoot("Data")]
    public class TipDatas
    {
        private List<TipData> m_List = null;
        [XmlArrayItem("TipData"), XmlArrayAttribute("TipDatas")] 
        public TipData[] List { get { return m_List.ToArray(); } set { m_List = new List<TipData>(value); } }
        public TipDatas(){ }
        ~TipDatas(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("TipData")]
    public class TipData
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("Coment")]
        public string Coment; 
    }

    /// <summary>
    /// Reads Data, then Juniors, then Junior.
    /// </summary>
    [XmlRoot("Data")]
    public class Juniors
    {
        private List<Junior> m_List = null;
        [XmlArrayItem("Junior"), XmlArrayAttribute("Juniors")] 
        public Junior[] List { get { return m_List.ToArray(); } set { m_List = new List<Junior>(value); } }
        public Juniors(){ }
        ~Juniors(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("Junior")]
    public class Junior
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("Mode")]
        public string Mode; 
        [XmlAttribute("Hp")]
        public int Hp; 
        /// <summary>
        /// Junior keeps AtkDamage as a string, while Monster parses it as int. A value like "10-20"
        /// loads here and fails there.
        /// </summary>
        [XmlAttribute("AtkDamage")]
        public string AtkDamage; 
        [XmlAttribute("RewardGold")]
        public int RewardGold; 
        [XmlAttribute("RewardExp")]
        public int RewardExp; 
        [XmlAttribute("TextureName")]
        public string TextureName; 
    }

    /// <summary>
    /// Reads Data, then Monsters, then Monster.
    /// </summary>
    [XmlRoot("Data")]
    public class Monsters
    {
        private List<Monster> m_List = null;
        [XmlArrayAttribute("Monsters")]
        [XmlArrayItem("Monster")]
        public Monster[] List { get { return m_List.ToArray(); } set { m_List = new List<Monster>(value); } }
        public Monsters(){ }
        ~Monsters(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("Monster")]
    public class Monster
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("Type")]
        public int Type; 
        [XmlAttribute("Level")]
        public int Level; 
        [XmlAttribute("Name")]
        public string Name; 
        [XmlAttribute("StarGrade")]
        public int StarGrade; 
        [XmlAttribute("TimeLimit")]
        public int TimeLimit; 
        [XmlAttribute("Desc")]
        public string Desc; 
        [XmlAttribute("Mode")]
        public string Mode; 
        [XmlAttribute("CharResName")]
        public string CharResName; 
        [XmlAttribute("UIResPath")]
        public string UIResPath; 
        [XmlAttribute("CharUIPath")]
        public string CharUIPath; 
        [XmlAttribute("CharMiniUIPath")]
        public string CharMiniUIPath; 
        [XmlAttribute("ActorName")]
        public string ActorName; 
        [XmlAttribute("Hp")]
        public int Hp; 
        [XmlAttribute("AtkDamage")]
        public int AtkDamage; 
        /// <summary>
        /// AtkSpeed is a float parsed in invariant culture. Every other numeric field in Monster is
        /// an int.
        /// </summary>
        [XmlAttribute("AtkSpeed")]
        public float AtkSpeed; 
        [XmlAttribute("RangeAtk")]
        public int RangeAtk; 
        [XmlAttribute("SkillAtk")]
        public int SkillAtk; 
        [XmlAttribute("SummonType")]
        public int SummonType; 
        /// <summary>
        /// JuniorCount and JuniorType are plain ints. Nothing here links JuniorType to a Junior
        /// record's Index.
        /// </summary>
        [XmlAttribute("JuniorCount")]
        public int JuniorCount; 
        [XmlAttribute("JuniorType")]
        public int JuniorType; 
        [XmlAttribute("Gold")]
        public int Gold; 
        [XmlAttribute("Heart")]
        public int Heart; 
        [XmlAttribute("Exp")]
        public int Exp; 
        /// <summary>
        /// Drop_Item and Chance are separate ints. Nothing here checks Chance against any range.
        /// </summary>
        [XmlAttribute("Drop_Item")]
        public int Drop_Item; 
        [XmlAttribute("Chance")]
        public int Chance; 
    }

    /// <summary>
    /// Inside TableStructure, the simple name Resources binds to this nested class, following
    /// normal C# name lookup. Code outside writes TableStructure.Resources.
    /// </summary>
    [XmlRoot("Data")]
    public class Resources
    {
        private List<Resource> m_List = null;
        [XmlArrayAttribute("Resources")]
        [XmlArrayItem("Resource")]
        public Resource[] List { get { return m_List.ToArray(); } set { m_List = new List<Resource>(value); } }
        public Resources(){ }
        ~Resources(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// Each Resource carries Index, KeyString, Path and Name. Path is stored as given, with no
	/// normalisation or existence check.
	/// </summary>
	[Serializable] 
    [XmlRoot("Resource")]
    public class Resource
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("Path")]
        public string Path; 
        [XmlAttribute("Name")]
        public string Name; 
    }

    /// <summary>
    /// Reads Data, then StructureAnimInfos, then StructureAnimInfo. Idle and Make are plain
    /// strings.
    /// </summary>
    [XmlRoot("Data")]
    public class StructureAnimInfos
    {
        private List<StructureAnimInfo> m_List = null;
        [XmlArrayAttribute("StructureAnimInfos")]
        [XmlArrayItem("StructureAnimInfo")]
        public StructureAnimInfo[] List { get { return m_List.ToArray(); } set { m_List = new List<StructureAnimInfo>(value); } }
        public StructureAnimInfos(){ }
        ~StructureAnimInfos(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("StructureAnimInfo")]
    public class StructureAnimInfo
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("Idle")]
        public string Idle; 
        [XmlAttribute("Make")]
        public string Make; 
    }

    /// <summary>
    /// Uses the same element names as StructureInfos but deserializes into StructureInfoData.
    /// </summary>
    [XmlRoot("Data")]
    public class StructureInfoDataList
    {
        private List<StructureInfoData> m_List = null;
        [XmlArrayAttribute("StructureInfos")]
        [XmlArrayItem("StructureInfo")]
        public StructureInfoData[] List { get { return m_List.ToArray(); } set { m_List = new List<StructureInfoData>(value); } }
        public StructureInfoDataList(){ }
        ~StructureInfoDataList(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// XmlRoot("StructureInfo") is the same root name that StructureInfo uses, so a lone record
	/// element can be read as either type.
	/// </summary>
	[Serializable] 
    [XmlRoot("StructureInfo")]
    public class StructureInfoData
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("NextLevelKey")]
        public string NextLevelKey; 
        [XmlAttribute("sizeX")]
        public int sizeX; 
        [XmlAttribute("sizeY")]
        public int sizeY; 
        [XmlAttribute("StructureType")]
        public string StructureType; 
        [XmlAttribute("NextLevelTexture")]
        public string NextLevelTexture; 
        [XmlAttribute("Tech")]
        public int Tech; 
        [XmlAttribute("Level")]
        public int Level; 
        [XmlAttribute("Price")]
        public int Price; 
        [XmlAttribute("Cash")]
        public int Cash; 
        [XmlAttribute("heartpoint")]
        public int heartpoint; 
        /// <summary>
        /// IsSale is an int here, while IsSell and IsItemBuild are strings. Each keeps its own
        /// parsing rule.
        /// </summary>
        [XmlAttribute("IsSale")]
        public int IsSale; 
        [XmlAttribute("SalePercent")]
        public int SalePercent; 
        [XmlAttribute("BuildTime")]
        public int BuildTime; 
        [XmlAttribute("IsSell")]
        public string IsSell; 
        [XmlAttribute("SellCost")]
        public int SellCost; 
        [XmlAttribute("Sound")]
        public string Sound; 
        [XmlAttribute("IsItemBuild")]
        public string IsItemBuild; 
        [XmlAttribute("BuildLimit")]
        public int BuildLimit; 
        [XmlAttribute("Push")]
        public int Push; 
    }

    /// <summary>
    /// The array element is spelled ExperiencePointss with a doubled s. A file using
    /// ExperiencePoints for the wrapper yields no records.
    /// </summary>
    [XmlRoot("Data")]
    public class ExperiencePointsList
    {
        private List<ExperiencePoints> m_List = null;
        [XmlArrayAttribute("ExperiencePointss")]
        [XmlArrayItem("ExperiencePoints")]
        public ExperiencePoints[] List { get { return m_List.ToArray(); } set { m_List = new List<ExperiencePoints>(value); } }
        public ExperiencePointsList(){ }
        ~ExperiencePointsList(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// Level, NextExp and Reward are ints. Rows are not sorted or indexed, so finding level 5 means
	/// scanning for Level equal to 5.
	/// </summary>
	[Serializable] 
    [XmlRoot("ExperiencePoints")]
    public class ExperiencePoints
    { 
        [XmlAttribute("Level")]
        public int Level; 
        [XmlAttribute("NextExp")]
        public int NextExp; 
        [XmlAttribute("Reward")]
        public int Reward; 
    }

    /// <summary>
    /// Reads Data, then FarmInfos, then FarmInfo.
    /// </summary>
    [XmlRoot("Data")]
    public class FarmInfos
    {
        private List<FarmInfo> m_List = null;
        [XmlArrayAttribute("FarmInfos")]
        [XmlArrayItem("FarmInfo")]
        public FarmInfo[] List { get { return m_List.ToArray(); } set { m_List = new List<FarmInfo>(value); } }
        public FarmInfos(){ }
        ~FarmInfos(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("FarmInfo")]
    public class FarmInfo
    { 
        /// <summary>
        /// available, level and worker are lower case in both field and attribute. Each must match
        /// the XML exactly.
        /// </summary>
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("available")]
        public int available; 
        [XmlAttribute("level")]
        public int level; 
        [XmlAttribute("worker")]
        public int worker; 
    }

    /// <summary>
    /// The array element is StoreInfos, but each item element is named FarmInfo, as set by
    /// XmlArrayItem. StoreInfo records are therefore read from FarmInfo elements, and StoreInfo
    /// elements under StoreInfos are ignored.
    /// </summary>
    [XmlRoot("Data")]
    public class StoreInfos
    {
        private List<StoreInfo> m_List = null;
        [XmlArrayAttribute("StoreInfos")]
        [XmlArrayItem("FarmInfo")]
        public StoreInfo[] List { get { return m_List.ToArray(); } set { m_List = new List<StoreInfo>(value); } }
        public StoreInfos(){ }
        ~StoreInfos(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// XmlRoot("StoreInfo") applies only when one StoreInfo is the document root, not to items
	/// inside StoreInfos.
	/// </summary>
	[Serializable] 
    [XmlRoot("StoreInfo")]
    public class StoreInfo
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("UILabelText")]
        public string UILabelText; 
        /// <summary>
        /// Price and Price1 are strings, so values such as "1,000" or "$0.99" are kept as text with
        /// no numeric parsing.
        /// </summary>
        [XmlAttribute("Price")]
        public string Price; 
        [XmlAttribute("Price1")]
        public string Price1; 
        [XmlAttribute("StoreType")]
        public string StoreType; 
        [XmlAttribute("Type")]
        public int Type; 
        [XmlAttribute("Info")]
        public int Info; 
        [XmlAttribute("infotype")]
        public int infotype; 
        [XmlAttribute("Explanation")]
        public string Explanation; 
        [XmlAttribute("IsSale")]
        public int IsSale; 
        [XmlAttribute("SalePercent")]
        public int SalePercent; 
        /// <summary>
        /// Buy is a float here, while the shop item types below declare Buy as int. "0.5" loads
        /// here and fails there.
        /// </summary>
        [XmlAttribute("Buy")]
        public float Buy; 
        [XmlAttribute("Xposition")]
        public int Xposition; 
        [XmlAttribute("Yposition")]
        public int Yposition; 
        [XmlAttribute("ImageIndex")]
        public int ImageIndex; 
        [XmlAttribute("ItemIndex")]
        public int ItemIndex; 
        [XmlAttribute("albacoupon")]
        public int albacoupon; 
        [XmlAttribute("Buytype")]
        public int Buytype; 
    }

    /// <summary>
    /// Reads Data, then SuccessRates, then SuccessRate.
    /// </summary>
    [XmlRoot("Data")]
    public class SuccessRates
    {
        private List<SuccessRate> m_List = null;
        [XmlArrayAttribute("SuccessRates")]
        [XmlArrayItem("SuccessRate")]
        public SuccessRate[] List { get { return m_List.ToArray(); } set { m_List = new List<SuccessRate>(value); } }
        public SuccessRates(){ }
        ~SuccessRates(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// Rate1 through Rate9 are nine separate int fields, not an array. A Rate10 attribute is
	/// ignored, and code must name each field to read it.
	/// </summary>
	[Serializable] 
    [XmlRoot("SuccessRate")]
    public class SuccessRate
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("Rate1")]
        public int Rate1; 
        [XmlAttribute("Rate2")]
        public int Rate2; 
        [XmlAttribute("Rate3")]
        public int Rate3; 
        [XmlAttribute("Rate4")]
        public int Rate4; 
        [XmlAttribute("Rate5")]
        public int Rate5; 
        [XmlAttribute("Rate6")]
        public int Rate6; 
        [XmlAttribute("Rate7")]
        public int Rate7; 
        [XmlAttribute("Rate8")]
        public int Rate8; 
        [XmlAttribute("Rate9")]
        public int Rate9; 
    }

    /// <summary>
    /// Reads Data, then Workers, then Worker.
    /// </summary>
    [XmlRoot("Data")]
    public class Workers
    {
        private List<Worker> m_List = null;
        [XmlArrayAttribute("Workers")]
        [XmlArrayItem("Worker")]
        public Worker[] List { get { return m_List.ToArray(); } set { m_List = new List<Worker>(value); } }
        public Workers(){ }
        ~Workers(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("Worker")]
    public class Worker
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("UILabelText")]
        public string UILabelText; 
        [XmlAttribute("TextureName")]
        public string TextureName; 
        [XmlAttribute("Price")]
        public int Price; 
        [XmlAttribute("AvailableLevel")]
        public int AvailableLevel; 
        [XmlAttribute("Cash")]
        public int Cash; 
        [XmlAttribute("X")]
        public int X; 
        [XmlAttribute("Y")]
        public int Y; 
        /// <summary>
        /// IsExist is an int, not a bool. An attribute value of "true" fails the load, while "1"
        /// parses.
        /// </summary>
        [XmlAttribute("IsExist")]
        public int IsExist; 
    }

    /// <summary>
    /// Reads Data, then MiniProfiles, then MiniProfile.
    /// </summary>
    [XmlRoot("Data")]
    public class MiniProfiles
    {
        private List<MiniProfile> m_List = null;
        [XmlArrayAttribute("MiniProfiles")]
        [XmlArrayItem("MiniProfile")]
        public MiniProfile[] List { get { return m_List.ToArray(); } set { m_List = new List<MiniProfile>(value); } }
        public MiniProfiles(){ }
        ~MiniProfiles(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("MiniProfile")]
    public class MiniProfile
    { 
        [XmlAttribute("Index")]
        public int Index; 
        /// <summary>
        /// The KeyString field is read from the GoodsName attribute. A KeyString attribute in the
        /// XML is ignored for this type, and writing a MiniProfile emits GoodsName.
        /// </summary>
        [XmlAttribute("GoodsName")]
        public string KeyString; 
        [XmlAttribute("BuyType")]
        public int BuyType; 
        [XmlAttribute("Price")]
        public int Price; 
        [XmlAttribute("SalePercent")]
        public int SalePercent; 
        /// <summary>
        /// FontR, FontG and FontB are ints with no clamp, so "300" or "-1" loads unchanged.
        /// </summary>
        [XmlAttribute("FontR")]
        public int FontR; 
        [XmlAttribute("FontG")]
        public int FontG; 
        [XmlAttribute("FontB")]
        public int FontB; 
        [XmlAttribute("PositionX")]
        public int PositionX; 
        [XmlAttribute("PearlX")]
        public int PearlX; 
        [XmlAttribute("IntimateY")]
        public int IntimateY; 
    }

	/// <summary>
	/// The unnamed XmlRoot makes the root element Shop_Structures, taken from the class name. The
	/// unnamed XmlArrayAttribute names the wrapper List, after the property, and the unnamed
	/// XmlArrayItem names each item Shop_Structure, after the type. The shape is Shop_Structures,
	/// then List, then Shop_Structure, not Data.
	/// </summary>
	[XmlRoot] 
	public class Shop_Structures
	{
        private List<Shop_Structure> m_List = null;
        [XmlArrayAttribute, XmlArrayItem] 
        public Shop_Structure[] List { get { return m_List.ToArray(); } set { m_List = new List<Shop_Structure>(value); } }
        public Shop_Structures(){ }
        ~Shop_Structures(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// The unnamed XmlRoot gives the element name Shop_Structure when a single record is the
	/// document root.
	/// </summary>
	[Serializable] 
    [XmlRoot]
    public class Shop_Structure
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("UILabelText")]
        public string UILabelText; 
        [XmlAttribute("IsAuto")]
        public int IsAuto; 
        [XmlAttribute("LimitBuilding")]
        public int LimitBuilding; 
        [XmlAttribute("Event")]
        public int Event; 
        /// <summary>
        /// EventStart and EventEnd are strings. No date parsing or range check happens here.
        /// </summary>
        [XmlAttribute("EventStart")]
        public string EventStart; 
        [XmlAttribute("EventEnd")]
        public string EventEnd; 
    }

	/// <summary>
	/// Because the class is abstract, XmlSerializer cannot instantiate it directly. It declares the
	/// same eight attributes as Shop_Structure, while the Shop_ record classes below declare their
	/// own copies instead of inheriting these.
	/// </summary>
	public abstract class Shop_StructureData
	{
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("UILabelText")]
        public string UILabelText; 
        [XmlAttribute("IsAuto")]
        public int IsAuto; 
        [XmlAttribute("LimitBuilding")]
        public int LimitBuilding; 
        [XmlAttribute("Event")]
        public int Event; 
        [XmlAttribute("EventStart")]
        public string EventStart; 
        [XmlAttribute("EventEnd")]
        public string EventEnd; 
    }

    /// <summary>
    /// Reads Data, then Shop_Ranchs, then Shop_Ranch, with the same eight attributes as
    /// Shop_Structure.
    /// </summary>
    [XmlRoot("Data")]
    public class Shop_Ranchs
    {
        private List<Shop_Ranch> m_List = null;
        [XmlArrayItem("Shop_Ranch"), XmlArrayAttribute("Shop_Ranchs")] 
        public Shop_Ranch[] List { get { return m_List.ToArray(); } set { m_List = new List<Shop_Ranch>(value); } }
        public Shop_Ranchs(){ }
        ~Shop_Ranchs(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("Shop_Ranch")]
    public class Shop_Ranch
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("UILabelText")]
        public string UILabelText; 
        [XmlAttribute("IsAuto")]
        public int IsAuto; 
        [XmlAttribute("LimitBuilding")]
        public int LimitBuilding; 
        [XmlAttribute("Event")]
        public int Event; 
        [XmlAttribute("EventStart")]
        public string EventStart; 
        [XmlAttribute("EventEnd")]
        public string EventEnd; 
    }

    /// <summary>
    /// Reads Data, then Shop_Factorys, then Shop_Factory.
    /// </summary>
    [XmlRoot("Data")]
    public class Shop_Factorys
    {
        private List<Shop_Factory> m_List = null;
        [XmlArrayItem("Shop_Factory"), XmlArrayAttribute("Shop_Factorys")] 
        public Shop_Factory[] List { get { return m_List.ToArray(); } set { m_List = new List<Shop_Factory>(value); } }
        public Shop_Factorys(){ }
        ~Shop_Factorys(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("Shop_Factory")]
    public class Shop_Factory
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("UILabelText")]
        public string UILabelText; 
        [XmlAttribute("IsAuto")]
        public int IsAuto; 
        [XmlAttribute("LimitBuilding")]
        public int LimitBuilding; 
        [XmlAttribute("Event")]
        public int Event; 
        [XmlAttribute("EventStart")]
        public string EventStart; 
        [XmlAttribute("EventEnd")]
        public string EventEnd; 
    }

    /// <summary>
    /// Reads Data, then Shop_Industry_Gs, then Shop_Industry_G.
    /// </summary>
    [XmlRoot("Data")]
    public class Shop_Industry_Gs
    {
        private List<Shop_Industry_G> m_List = null;
        [XmlArrayAttribute("Shop_Industry_Gs")]
        [XmlArrayItem("Shop_Industry_G")]
        public Shop_Industry_G[] List { get { return m_List.ToArray(); } set { m_List = new List<Shop_Industry_G>(value); } }
        public Shop_Industry_Gs(){ }
        ~Shop_Industry_Gs(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("Shop_Industry_G")]
    public class Shop_Industry_G
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("UILabelText")]
        public string UILabelText; 
        [XmlAttribute("IsAuto")]
        public int IsAuto; 
        [XmlAttribute("LimitBuilding")]
        public int LimitBuilding; 
        [XmlAttribute("Event")]
        public int Event; 
        [XmlAttribute("EventStart")]
        public string EventStart; 
        [XmlAttribute("EventEnd")]
        public string EventEnd; 
    }

    /// <summary>
    /// Reads Data, then Shop_Industry_Ps, then Shop_Industry_P.
    /// </summary>
    [XmlRoot("Data")]
    public class Shop_Industry_Ps
    {
        private List<Shop_Industry_P> m_List = null;
        [XmlArrayItem("Shop_Industry_P"), XmlArrayAttribute("Shop_Industry_Ps")] 
        public Shop_Industry_P[] List { get { return m_List.ToArray(); } set { m_List = new List<Shop_Industry_P>(value); } }
        public Shop_Industry_Ps(){ }
        ~Shop_Industry_Ps(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("Shop_Industry_P")]
    public class Shop_Industry_P
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("UILabelText")]
        public string UILabelText; 
        [XmlAttribute("IsAuto")]
        public int IsAuto; 
        [XmlAttribute("LimitBuilding")]
        public int LimitBuilding; 
        [XmlAttribute("Event")]
        public int Event; 
        [XmlAttribute("EventStart")]
        public string EventStart; 
        [XmlAttribute("EventEnd")]
        public string EventEnd; 
    }

    /// <summary>
    /// Reads Data, then Shop_Deco1s, then Shop_Deco1.
    /// </summary>
    [XmlRoot("Data")]
    public class Shop_Deco1s
    {
        private List<Shop_Deco1> m_List = null;
        [XmlArrayAttribute("Shop_Deco1s")]
        [XmlArrayItem("Shop_Deco1")]
        public Shop_Deco1[] List { get { return m_List.ToArray(); } set { m_List = new List<Shop_Deco1>(value); } }
        public Shop_Deco1s(){ }
        ~Shop_Deco1s(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("Shop_Deco1")]
    public class Shop_Deco1
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("UILabelText")]
        public string UILabelText; 
        [XmlAttribute("IsAuto")]
        public int IsAuto; 
        [XmlAttribute("LimitBuilding")]
        public int LimitBuilding; 
        [XmlAttribute("Event")]
        public int Event; 
        [XmlAttribute("EventStart")]
        public string EventStart; 
        [XmlAttribute("EventEnd")]
        public string EventEnd; 
    }

	/// <summary>
	/// Reads Data, then Shop_Deco2s, then Shop_Deco2.
	/// </summary>
	[XmlRoot("Data")]
	public class Shop_Deco2s
	{
        private List<Shop_Deco2> m_List = null;
        [XmlArrayAttribute("Shop_Deco2s")]
        [XmlArrayItem("Shop_Deco2")]
        public Shop_Deco2[] List { get { return m_List.ToArray(); } set { m_List = new List<Shop_Deco2>(value); } }
        public Shop_Deco2s(){ }
        ~Shop_Deco2s(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("Shop_Deco2")]
    public class Shop_Deco2
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("KeyString")]
        public string KeyString; 
        [XmlAttribute("UILabelText")]
        public string UILabelText; 
        [XmlAttribute("IsAuto")]
        public int IsAuto; 
        [XmlAttribute("LimitBuilding")]
        public int LimitBuilding; 
        [XmlAttribute("Event")]
        public int Event; 
        [XmlAttribute("EventStart")]
        public string EventStart; 
        [XmlAttribute("EventEnd")]
        public string EventEnd; 
    }

	/// <summary>
	/// Because the class is abstract, XmlSerializer cannot create it directly. It declares
	/// twenty-two attributes, and Shop_EventPack and Shop_Pearl repeat all twenty-two on their own
	/// and add CountryCode.
	/// </summary>
	public abstract class Shop_Item
	{
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("UILabelText")]
        public string UILabelText; 
        [XmlAttribute("Price")]
        public string Price; 
        [XmlAttribute("Price1")]
        public string Price1; 
        [XmlAttribute("Type")]
        public int Type; 
        [XmlAttribute("Info")]
        public int Info; 
        [XmlAttribute("infotype")]
        public int infotype; 
        /// <summary>
        /// Explanation is an int here and in the two shop record types below, but a string in
        /// StoreInfo. Non-numeric Explanation text fails the load for these types.
        /// </summary>
        [XmlAttribute("Explanation")]
        public int Explanation; 
        [XmlAttribute("Buy")]
        public int Buy; 
        [XmlAttribute("SalePercent")]
        public int SalePercent; 
        [XmlAttribute("Xposition")]
        public int Xposition; 
        [XmlAttribute("Yposition")]
        public int Yposition; 
        [XmlAttribute("ImageIndex")]
        public int ImageIndex; 
        [XmlAttribute("ItemIndex")]
        public int ItemIndex; 
        [XmlAttribute("albacoupon")]
        public int albacoupon; 
        [XmlAttribute("Buytype")]
        public int Buytype; 
        /// <summary>
        /// Each record carries all three store identifiers, googleplayID, tstoreID and appstoreID,
        /// side by side. Nothing here picks one.
        /// </summary>
        [XmlAttribute("googleplayID")]
        public string googleplayID; 
        [XmlAttribute("tstoreID")]
        public string tstoreID; 
        [XmlAttribute("appstoreID")]
        public string appstoreID; 
        [XmlAttribute("MinLevel")]
        public int MinLevel; 
        [XmlAttribute("MaxLimit")]
        public int MaxLimit; 
        [XmlAttribute("PlusOne")]
        public int PlusOne; 
    }

	/// <summary>
	/// Reads Data, then Shop_EventPacks, then Shop_EventPack.
	/// </summary>
	[XmlRoot("Data")]
	public class Shop_EventPacks
	{
        private List<Shop_EventPack> m_List = null;
        [XmlArrayAttribute("Shop_EventPacks")]
        [XmlArrayItem("Shop_EventPack")]
        public Shop_EventPack[] List { get { return m_List.ToArray(); } set { m_List = new List<Shop_EventPack>(value); } }
        public Shop_EventPacks(){ }
        ~Shop_EventPacks(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("Shop_EventPack")]
    public class Shop_EventPack
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("UILabelText")]
        public string UILabelText; 
        [XmlAttribute("Price")]
        public string Price; 
        [XmlAttribute("Price1")]
        public string Price1; 
        [XmlAttribute("Type")]
        public int Type; 
        [XmlAttribute("Info")]
        public int Info; 
        [XmlAttribute("infotype")]
        public int infotype; 
        [XmlAttribute("Explanation")]
        public int Explanation; 
        [XmlAttribute("Buy")]
        public int Buy; 
        [XmlAttribute("SalePercent")]
        public int SalePercent; 
        [XmlAttribute("Xposition")]
        public int Xposition; 
        [XmlAttribute("Yposition")]
        public int Yposition; 
        [XmlAttribute("ImageIndex")]
        public int ImageIndex; 
        [XmlAttribute("ItemIndex")]
        public int ItemIndex; 
        [XmlAttribute("albacoupon")]
        public int albacoupon; 
        [XmlAttribute("Buytype")]
        public int Buytype; 
        [XmlAttribute("googleplayID")]
        public string googleplayID; 
        [XmlAttribute("tstoreID")]
        public string tstoreID; 
        [XmlAttribute("appstoreID")]
        public string appstoreID; 
        /// <summary>
        /// MinLevel, MaxLimit and PlusOne are separate ints. Nothing here checks MinLevel against a
        /// player level or MaxLimit against a count.
        /// </summary>
        [XmlAttribute("MinLevel")]
        public int MinLevel; 
        [XmlAttribute("MaxLimit")]
        public int MaxLimit; 
        [XmlAttribute("PlusOne")]
        public int PlusOne; 
        /// <summary>
        /// CountryCode is a string. Records for every country are kept, and nothing here filters by
        /// it.
        /// </summary>
        [XmlAttribute("CountryCode")]
        public string CountryCode; 
    }

    /// <summary>
    /// Reads Data, then Shop_Pearls, then Shop_Pearl.
    /// </summary>
    [XmlRoot("Data")]
    public class Shop_Pearls
    {
        private List<Shop_Pearl> m_List = null;
        [XmlArrayAttribute("Shop_Pearls")]
        [XmlArrayItem("Shop_Pearl")]
        public Shop_Pearl[] List { get { return m_List.ToArray(); } set { m_List = new List<Shop_Pearl>(value); } }
        public Shop_Pearls(){ }
        ~Shop_Pearls(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// Same twenty-three fields and types as Shop_EventPack. Only the element names differ, so each
	/// file must use its own names.
	/// </summary>
	[Serializable] 
    [XmlRoot("Shop_Pearl")]
    public class Shop_Pearl
    { 
        [XmlAttribute("Index")]
        public int Index; 
        [XmlAttribute("UILabelText")]
        public string UILabelText; 
        [XmlAttribute("Price")]
        public string Price; 
        [XmlAttribute("Price1")]
        public string Price1; 
        [XmlAttribute("Type")]
        public int Type; 
        [XmlAttribute("Info")]
        public int Info; 
        [XmlAttribute("infotype")]
        public int infotype; 
        [XmlAttribute("Explanation")]
        public int Explanation; 
        [XmlAttribute("Buy")]
        public int Buy; 
        [XmlAttribute("SalePercent")]
        public int SalePercent; 
        [XmlAttribute("Xposition")]
        public int Xposition; 
        [XmlAttribute("Yposition")]
        public int Yposition; 
        [XmlAttribute("ImageIndex")]
        public int ImageIndex; 
        [XmlAttribute("ItemIndex")]
        public int ItemIndex; 
        [XmlAttribute("albacoupon")]
        public int albacoupon; 
        [XmlAttribute("Buytype")]
        public int Buytype; 
        [XmlAttribute("googleplayID")]
        public string googleplayID; 
        [XmlAttribute("tstoreID")]
        public string tstoreID; 
        [XmlAttribute("appstoreID")]
        public string appstoreID; 
        [XmlAttribute("MinLevel")]
        public int MinLevel; 
        [XmlAttribute("MaxLimit")]
        public int MaxLimit; 
        [XmlAttribute("PlusOne")]
        public int PlusOne; 
        [XmlAttribute("CountryCode")]
        public string CountryCode; 
    }

	/// <summary>
	/// Reads Data, then XMLURLs, then XMLURL.
	/// </summary>
	[XmlRoot("Data")]
	public class XMLURLs
	{
        private List<XMLURL> m_List = null;
        [XmlArrayItem("XMLURL"), XmlArrayAttribute("XMLURLs")] 
        public XMLURL[] List { get { return m_List.ToArray(); } set { m_List = new List<XMLURL>(value); } }
        public XMLURLs(){ }
        ~XMLURLs(){ if (m_List != null) m_List.Clear(); }

    }
	[Serializable] 
    [XmlRoot("XMLURL")]
    public class XMLURL
    { 
        /// <summary>
        /// Country, Alpha, Beta and Live are strings stored as given. Nothing here validates them
        /// as URLs or picks one by Country.
        /// </summary>
        [XmlAttribute("Country")]
        public string Country; 
        [XmlAttribute("Alpha")]
        public string Alpha; 
        [XmlAttribute("Beta")]
        public string Beta; 
        [XmlAttribute("Live")]
        public string Live; 
    }

	/// <summary>
	/// The class names end in URL and URLs, but the XML elements are GameServers and GameServer.
	/// </summary>
	[XmlRoot("Data")]
	public class GameServerURLs
	{
        private List<GameServerURL> m_List = null;
        [XmlArrayItem("GameServer"), XmlArrayAttribute("GameServers")] 
        public GameServerURL[] List { get { return m_List.ToArray(); } set { m_List = new List<GameServerURL>(value); } }
        public GameServerURLs(){ }
        ~GameServerURLs(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// All nine fields are strings copied verbatim. Two records with the same Country and Target
	/// are both kept in document order.
	/// </summary>
	[Serializable] 
    [XmlRoot("GameServer")]
    public class GameServerURL
    { 
        [XmlAttribute("Country")]
        public string Country; 
        [XmlAttribute("Target")]
        public string Target; 
        [XmlAttribute("ActionURL")]
        public string ActionURL; 
        [XmlAttribute("ImageURL")]
        public string ImageURL; 
        [XmlAttribute("WebViewURL")]
        public string WebViewURL; 
        [XmlAttribute("NotiImageLoadURL")]
        public string NotiImageLoadURL; 
        [XmlAttribute("ServerNoticeURL")]
        public string ServerNoticeURL; 
        /// <summary>
        /// The attribute names carry the exact spelling MaketingDataURL_NewWesocial and
        /// MaketingHtmlURL_NewWesocial. Any other spelling leaves the fields null.
        /// </summary>
        [XmlAttribute("MaketingDataURL_NewWesocial")]
        public string MaketingDataURL_NewWesocial; 
        [XmlAttribute("MaketingHtmlURL_NewWesocial")]
        public string MaketingHtmlURL_NewWesocial; 
    }

	/// <summary>
	/// Reads Data, then CyronexAuths, then CyronexAuth. Nothing here requires one record per
	/// Country and Target pair.
	/// </summary>
	[XmlRoot("Data")]
	public class CyronexAuthInfos
	{
        private List<CyronexAuthInfo> m_List = null;
        /// <summary>
        /// Items are read from CyronexAuth elements inside CyronexAuths. The XmlRoot name GameServer on
        /// CyronexAuthInfo applies only when one record is the document root.
        /// </summary>
        [XmlArrayItem("CyronexAuth"), XmlArrayAttribute("CyronexAuths")] 
        public CyronexAuthInfo[] List { get { return m_List.ToArray(); } set { m_List = new List<CyronexAuthInfo>(value); } }
        public CyronexAuthInfos(){ }
        ~CyronexAuthInfos(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// All sixteen fields are strings read verbatim from attributes. An absent attribute leaves its
	/// field null rather than empty.
	/// </summary>
	[Serializable] 
    [XmlRoot("GameServer")]
    public class CyronexAuthInfo
    { 
        [XmlAttribute("Country")]
        public string Country; 
        [XmlAttribute("Target")]
        public string Target; 
        [XmlAttribute("cyronexObjectName")]
        public string cyronexObjectName; 
        [XmlAttribute("serverZone")]
        public string serverZone; 
        [XmlAttribute("gameCode")]
        public string gameCode; 
        [XmlAttribute("domain")]
        public string domain; 
        [XmlAttribute("gameVersion")]
        public string gameVersion; 
        [XmlAttribute("appstore_marketCode")]
        public string appstore_marketCode; 
        [XmlAttribute("google_marketCode")]
        public string google_marketCode; 
        [XmlAttribute("cyronex_clientId")]
        public string cyronex_clientId; 
        [XmlAttribute("cyronex_clientSecret")]
        public string cyronex_clientSecret; 
        [XmlAttribute("facebook_appId")]
        public string facebook_appId; 
        [XmlAttribute("facebook_redirectUri")]
        public string facebook_redirectUri; 
        [XmlAttribute("twitter_consumerKey")]
        public string twitter_consumerKey; 
        [XmlAttribute("twitter_consumerSecret")]
        public string twitter_consumerSecret; 
        [XmlAttribute("twitter_redirectUri")]
        public string twitter_redirectUri; 
    }

	/// <summary>
	/// Reads Data, then MarketInfos, then MarketInfo.
	/// </summary>
	[XmlRoot("Data")]
	public class MarketInfos
	{
        private List<MarketInfo> m_List = null;
        [XmlArrayItem("MarketInfo"), XmlArrayAttribute("MarketInfos")] 
        public MarketInfo[] List { get { return m_List.ToArray(); } set { m_List = new List<MarketInfo>(value); } }
        public MarketInfos(){ }
        ~MarketInfos(){ if (m_List != null) m_List.Clear(); }

    }
	/// <summary>
	/// Each record has five string fields, keyed in the XML by Country and Platform, and nothing
	/// here looks records up by either.
	/// </summary>
	[Serializable] 
    [XmlRoot("MarketInfo")]
    public class MarketInfo
    { 
        [XmlAttribute("Country")]
        public string Country; 
        [XmlAttribute("Platform")]
        public string Platform; 
        /// <summary>
        /// The attribute names iOS and AOS are case-sensitive, so IOS or aos in the XML leaves
        /// these fields null.
        /// </summary>
        [XmlAttribute("iOS")]
        public string iOS; 
        [XmlAttribute("AOS")]
        public string AOS; 
        [XmlAttribute("PushKey")]
        public string PushKey; 
    }

}
