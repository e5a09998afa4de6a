/*
 * Creates, updates and retires NPCs whose data lives in the many parallel lists of GameData.Npc,
 * where one index is one NPC in every list. CreateNpc picks a prefab row from GameConfig.NpcPrefab
 * and CreateNpc_ fills a new or reused index. To do so it calls helpers that roll sex, head icons,
 * name, character traits, age and talent. The remaining static methods are called per NPC index to
 * drive skill learning, life recovery, lifespan, death, allegiance, experience and level-ups.
 * NpcDie reads components through the static Game transform, which Start assigns.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcManager : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Start from the scene object named "Game"; NpcDie dereferences it, so NpcDie
	/// cannot run before Start has assigned it.
	/// </summary>
	public static Transform Game;
	public NpcManager()
	{
	}
	#region 创建NPC
	//=====创建NPC...=====
	public static int CreateNpc(int type, int level, int school)//创建一个NPC...
	{
		// Collects prefab row indices; a negative level matches every level of the type.
		List<int> npclist = new List<int>();
		for (int i = 0;i < GameConfig.NpcPrefab.NameId.Length;i++)
		{
			if(GameConfig.NpcPrefab.Type[i]==type)
			{
				if(level>-1)
				{
					if(GameConfig.NpcPrefab.Level[i]==level)
					{
						npclist.Add(i);
					}
				}
				else
				{
					npclist.Add(i);
				}
			}
		}
		if(npclist.Count>0)
		{
			// The int overload of Random.Range excludes its upper bound, so with three matching
			// rows the pick is index 0, 1 or 2 of npclist, each equally likely.
			int prefabId = npclist[UnityEngine.Random.Range(0,npclist.Count)];
			int newnpcid = CreateNpc_(prefabId,school);
			
			// Runs after CreateNpc_ has written the new index.
			GameData.InitSceneNpcList();
			if(school == 0)	//如果学校是我校
				GameLogic.UpdatePower();
			return newnpcid;
		}
		else
			return -1;
	}
	/// <summary>
	/// Writes a complete NPC from prefab row prefabId into the next free index and returns it.
	/// Negative school keeps the prefab's scene, and a school of 0 or more places the NPC in that
	/// school's scene.
	/// </summary>
	public static int CreateNpc_(int prefabId,int school)
	{
		bool b_old = false;
		// By default the new NPC is appended, so its index is the current list length.
		int npcId = GameData.Npc.Name.Count;
		// Reuse starts only once the list holds more than 1000 entries. Example: with 1001 entries
		// and Death[7] == 1, npcId becomes 7 and the slot is overwritten. If no entry is dead,
		// npcId stays 1001 and the NPC is appended.
		if (npcId > 1000) //如果超出1000名学生，则替换已退学的学生信息
		{
			for (int i = 0; i < GameData.Npc.Name.Count; i++) //替换刚退学的学生信息
			{
				if(GameData.Npc.Death[i] == 1)
				{
					npcId = i;
					b_old = true;
					break;
				}
			}
		}
			
		// Sex is rolled first because both the icon pick and the name pick depend on it.
		int sex = CreateNpcSex(prefabId,npcId);
		int[] icon = CreateNpcIcon(prefabId,sex);
		string name = CreateNpcName(prefabId,sex);
		// attribute, skill and skilllevel refer to the config arrays themselves, which is
		// acceptable because they are only read. fabao is cloned because fabao[0] may be
		// overwritten below, which would otherwise change the prefab table.
		int[] attribute = GameConfig.NpcPrefab.Attribute[prefabId];
		int[] character= CreateNpcCharacter(prefabId);
		int[] skill = GameConfig.NpcPrefab.Skill[prefabId];
		int[] skilllevel = GameConfig.NpcPrefab.SkillLevel[prefabId];
		// A fresh int array is all zeros, so every skill starts with no progress.
		int[] skillprogress = new int[6];
		int[] fabao = (int[])GameConfig.NpcPrefab.Fabao[prefabId].Clone();
		float talent = CreateNpcTalent(prefabId);
		int position = 0;
		int npcType = GameConfig.NpcPrefab.Type[prefabId];
		// Prefab types 0 and 1 get position 3. Elsewhere in this class, position 3 is exempt from
		// aging and lifespan death, and from the early skill-level cut in
		// ResetNpcAttributeByLevel.
		if( npcType == 0 || npcType == 1 )
			position = 3; 
		int level = GameConfig.NpcPrefab.Level[prefabId];
		//如果是夙敌学生，游戏开始阶段没有法宝，且随机出的等级可能降低1级
		if(npcType == GameConfig.NpcPrefabType_KnockoutStudent 
			&& GameData.World.Time[0] < 45)
		{
			fabao[0] = -1;
			// The int overload excludes the upper bound, so a prefab level of 5 becomes 4 or 5
			// with equal chance.
			level = UnityEngine.Random.Range(level-1,level+1);
		}
		int age = CreateNpcAge(prefabId);
		int sceneId = GameConfig.NpcPrefab.SceneId[prefabId];
		int startS = 0;
		// Only school 0 marks the NPC as a new student (NewStudent = 1).
		if(school>=0)
		{
			sceneId = GameData.Schools.SceneId[school];
			if(school == 0)
				startS = 1;
		}
		// Every list must grow together so one index stays aligned across all of them.
		// ResetNpcIcon_Temp writes IconId[npcId], so it has to come after the IconId append.
		if(b_old == false)//添加pid对象
		{
			GameData.Npc.Name.Add(name);
			GameData.Npc.Info.Add(LanguageBase.GetString(GameConfig.NpcPrefab.InfoId[prefabId]));
			GameData.Npc.Sex.Add(sex);
			GameData.Npc.IconId.Add(GameConfig.NpcPrefab.IconId[prefabId]);
			ResetNpcIcon_Temp(npcId,sex,npcType);
			GameData.Npc.State.Add(0);
			GameData.Npc.Level.Add(level);
			GameData.Npc.Exp.Add(0);
			GameData.Npc.School.Add(school);
			GameData.Npc.Department.Add(0);
			GameData.Npc.Position.Add(position);
			GameData.Npc.Fabao01.Add(fabao[0]);
			GameData.Npc.Fabao02.Add(fabao[1]);
			GameData.Npc.Fabao03.Add(fabao[2]);
			GameData.Npc.Talent.Add(talent);
			GameData.Npc.CurLife.Add(attribute[0]);
			GameData.Npc.CurMana.Add(attribute[1]);
			GameData.Npc.MaxLife.Add(attribute[0]);
			GameData.Npc.MaxMana.Add(attribute[1]);
			GameData.Npc.Attack.Add(attribute[2]);
			GameData.Npc.Defence.Add(attribute[3]);
			GameData.Npc.Speed.Add(attribute[4]);
			GameData.Npc.Critical.Add(attribute[5]);
			GameData.Npc.Lifespan.Add(CreateNpcLifespan(prefabId));
			GameData.Npc.Age.Add(age);
			GameData.Npc.Allegiance.Add(100);
			GameData.Npc.Skill01.Add(skill[0]);
			GameData.Npc.Skill02.Add(skill[1]);
			GameData.Npc.Skill03.Add(skill[2]);
			GameData.Npc.Skill04.Add(skill[3]);
			GameData.Npc.Skill05.Add(skill[4]);
			GameData.Npc.Skill06.Add(skill[5]);
			GameData.Npc.Skill01Level.Add(skilllevel[0]);
			GameData.Npc.Skill02Level.Add(skilllevel[1]);
			GameData.Npc.Skill03Level.Add(skilllevel[2]);
			GameData.Npc.Skill04Level.Add(skilllevel[3]);
			GameData.Npc.Skill05Level.Add(skilllevel[4]);
			GameData.Npc.Skill06Level.Add(skilllevel[5]);
			GameData.Npc.Skill01Progress.Add(skillprogress[0]);
			GameData.Npc.Skill02Progress.Add(skillprogress[1]);
			GameData.Npc.Skill03Progress.Add(skillprogress[2]);
			GameData.Npc.Skill04Progress.Add(skillprogress[3]);
			GameData.Npc.Skill05Progress.Add(skillprogress[4]);
			GameData.Npc.Skill06Progress.Add(skillprogress[5]);
			GameData.Npc.Death.Add(0);
			GameData.Npc.Character01.Add(character[0]);
			GameData.Npc.Character02.Add(character[1]);
			GameData.Npc.Character03.Add(character[2]);
			GameData.Npc.SceneId.Add(sceneId);
			GameData.Npc.TargetSceneId.Add(-1);					//目标场景
			GameData.Npc.TeachedTime.Add(-1.0f);				//上课时间
			GameData.Npc.OutsideState.Add(-1);					//外出类型
			GameData.Npc.OutsideTime.Add(0.0f); 				//累计外出时间
			GameData.Npc.OutsideLeftTime.Add(0.0f);				//剩余外出时间
			GameData.Npc.Buff01.Add(-1);
			GameData.Npc.Buff02.Add(-1);
			GameData.Npc.Buff03.Add(-1);
			GameData.Npc.Buff04.Add(-1);
			GameData.Npc.Buff05.Add(-1);
			GameData.Npc.Buff06.Add(-1);
			GameData.Npc.PrefabId.Add(prefabId);
			GameData.Npc.Vip.Add(0);
			// Scene coordinates come from the config table for the chosen scene, so sceneId must
			// be a valid index there.
			GameData.Npc.Pos_X.Add(GameConfig.Scene.Pos_X[sceneId]);
			GameData.Npc.Pos_Y.Add(GameConfig.Scene.Pos_Y[sceneId]);
			GameData.Npc.MapShow.Add(0);
			GameData.Npc.NewStudent.Add(startS);
			GameData.Npc.HeadIcon01.Add(icon[0]);
			GameData.Npc.HeadIcon02.Add(icon[1]);
			GameData.Npc.HeadIcon03.Add(icon[2]);
			GameData.Npc.HeadIcon04.Add(icon[3]);
			GameData.Npc.HeadIcon05.Add(icon[4]);
			GameData.Npc.HeadIcon06.Add(icon[5]);
			GameData.Npc.HeadIcon07.Add(icon[6]);
			GameData.Npc.FightExp.Add(0);
		}
		else	//变更pid对象
		{
			GameData.Npc.Name[npcId] = name;
			GameData.Npc.Info[npcId] = LanguageBase.GetString(GameConfig.NpcPrefab.InfoId[prefabId]);
			GameData.Npc.Sex[npcId] = sex;
			GameData.Npc.IconId[npcId] = GameConfig.NpcPrefab.IconId[prefabId];
			ResetNpcIcon_Temp(npcId,sex,npcType);
			GameData.Npc.State[npcId] = 0;
			GameData.Npc.Level[npcId] = level;
			GameData.Npc.Exp[npcId] = 0;
			GameData.Npc.School[npcId] = school;
			GameData.Npc.Department[npcId] = 0;
			GameData.Npc.Position[npcId] = position;
			GameData.Npc.Fabao01[npcId] = fabao[0];
			GameData.Npc.Fabao02[npcId] = fabao[1];
			GameData.Npc.Fabao03[npcId] = fabao[2];
			GameData.Npc.Talent[npcId] = talent;
			GameData.Npc.CurLife[npcId] = attribute[0];
			GameData.Npc.CurMana[npcId] = attribute[1];
			GameData.Npc.MaxLife[npcId] = attribute[0];
			GameData.Npc.MaxMana[npcId] = attribute[1];
			GameData.Npc.Attack[npcId] = attribute[2];
			GameData.Npc.Defence[npcId] = attribute[3];
			GameData.Npc.Speed[npcId] = attribute[4];
			GameData.Npc.Critical[npcId] = attribute[5];
			GameData.Npc.Lifespan[npcId] = CreateNpcLifespan(prefabId);
			GameData.Npc.Age[npcId] = age;
			GameData.Npc.Allegiance[npcId] = 100;
			GameData.Npc.Skill01[npcId] = skill[0];
			GameData.Npc.Skill02[npcId] = skill[1];
			GameData.Npc.Skill03[npcId] = skill[2];
			GameData.Npc.Skill04[npcId] = skill[3];
			GameData.Npc.Skill05[npcId] = skill[4];
			GameData.Npc.Skill06[npcId] = skill[5];
			GameData.Npc.Skill01Level[npcId] = skilllevel[0];
			GameData.Npc.Skill02Level[npcId] = skilllevel[1];
			GameData.Npc.Skill03Level[npcId] = skilllevel[2];
			GameData.Npc.Skill04Level[npcId] = skilllevel[3];
			GameData.Npc.Skill05Level[npcId] = skilllevel[4];
			GameData.Npc.Skill06Level[npcId] = skilllevel[5];
			GameData.Npc.Skill01Progress[npcId] = skillprogress[0];
			GameData.Npc.Skill02Progress[npcId] = skillprogress[1];
			GameData.Npc.Skill03Progress[npcId] = skillprogress[2];
			GameData.Npc.Skill04Progress[npcId] = skillprogress[3];
			GameData.Npc.Skill05Progress[npcId] = skillprogress[4];
			GameData.Npc.Skill06Progress[npcId] = skillprogress[5];
			GameData.Npc.Death[npcId] = 0;
			GameData.Npc.Character01[npcId] = character[0];
			GameData.Npc.Character02[npcId] = character[1];
			GameData.Npc.Character03[npcId] = character[2];
			GameData.Npc.SceneId[npcId] = sceneId;
			GameData.Npc.TargetSceneId[npcId] = -1;				//目标场景
			GameData.Npc.TeachedTime[npcId] = -1.0f;			//上课时间
			GameData.Npc.OutsideState[npcId] = -1;				//外出类型
			GameData.Npc.OutsideTime[npcId] = 0.0f;				//累计外出时间
			GameData.Npc.OutsideLeftTime[npcId] = 0.0f;			//剩余外出时间
			GameData.Npc.Buff01[npcId] = -1;
			GameData.Npc.Buff02[npcId] = -1;
			GameData.Npc.Buff03[npcId] = -1;
			GameData.Npc.Buff04[npcId] = -1;
			GameData.Npc.Buff05[npcId] = -1;
			GameData.Npc.Buff06[npcId] = -1;
			GameData.Npc.PrefabId[npcId] = prefabId;
			GameData.Npc.Vip[npcId] = 0;
			GameData.Npc.Pos_X[npcId] = GameConfig.Scene.Pos_X[sceneId];
			GameData.Npc.Pos_Y[npcId] = GameConfig.Scene.Pos_Y[sceneId];
			GameData.Npc.MapShow[npcId] = 0;
			GameData.Npc.NewStudent[npcId] = startS;
			GameData.Npc.HeadIcon01[npcId] = icon[0];
			GameData.Npc.HeadIcon02[npcId] = icon[1];
			GameData.Npc.HeadIcon03[npcId] = icon[2];
			GameData.Npc.HeadIcon04[npcId] = icon[3];
			GameData.Npc.HeadIcon05[npcId] = icon[4];
			GameData.Npc.HeadIcon06[npcId] = icon[5];
			GameData.Npc.HeadIcon07[npcId] = icon[6];
			GameData.Npc.FightExp[npcId] = 0;
		}
		
		// Derived attributes are computed only after all base values are in place. The index is
		// then registered in the scene's NPC list.
		Base.SetNpcRealAttribute(npcId);
		GameData.Scene.NpcList[sceneId].Add(npcId);
		return npcId;
	}
	private static int CreateNpcSex(int prefabId,int npcId)
	{
		// A prefab sex of -1 means random: Range(0,2) yields 0 or 1.
		int sex = GameConfig.NpcPrefab.Sex[prefabId];
		if(sex == -1)
			sex = UnityEngine.Random.Range(0,2);
		return sex;
	}	
	private static int[] CreateNpcIcon(int prefabId,int sex)
	{
		// Seven slots default to -1 and stay that way when the prefab gives a fixed IconId.
		int[] icon=new int[]{-1,-1,-1,-1,-1,-1,-1};
		int iconId =  GameConfig.NpcPrefab.IconId[prefabId];
		if(iconId == -1)
		{
			// Builds one candidate list per head-icon type index, holding only icons of the NPC's
			// sex. GameData.Npc.HeadIcon.Count must be at least 7, and every list read below must
			// be non-empty, or the indexing throws.
			List<List<int>> iconList = new List<List<int>>();
			for(int i=0;i<GameData.Npc.HeadIcon.Count;i++)	//i为类型ID
			{
				iconList.Add(new List<int>());
				for(int j=0;j<GameConfig.HeadIcon.IconId.Length;j++)
				{
					if(GameConfig.HeadIcon.Sex[j] == sex && 
					   GameConfig.HeadIcon.Type[j] == i)
					{	
						iconList[i].Add(GameConfig.HeadIcon.IconId[j]);		
					}
				}				
			}
			for(int i=0;i<icon.Length;i++)
			{
				// Picks uniformly within each type's list; Range(0, Count) stays in bounds because
				// its upper bound is excluded.
				icon[i] = iconList[i][UnityEngine.Random.Range(0,iconList[i].Count)];	
			}
		}
		return icon;
	}	
	private static string CreateNpcName(int prefabId,int sex)
	{
		string name=string.Empty;
		int npcType = GameConfig.NpcPrefab.Type[prefabId];
		// These prefab types use a fixed localized name. All other types get a two-part random
		// name.
		if( npcType == GameConfig.NpcPrefabType_Boss || //头目
			npcType == GameConfig.NpcPrefabType_KunBoss || //真君
			npcType == GameConfig.NpcPrefabType_Monster || //怪物名称
			npcType == GameConfig.NpcPrefabType_Reward	//报名参加人员
		  )
			name = LanguageBase.GetString(GameConfig.NpcPrefab.NameId[prefabId]);
		else if(sex==0)
			name=LanguageBase.GetString(UnityEngine.Random.Range(401,431))+LanguageBase.GetString(UnityEngine.Random.Range(466,501));//女主角名字个数1+个数2
		else
			name=LanguageBase.GetString(UnityEngine.Random.Range(401,431))+LanguageBase.GetString(UnityEngine.Random.Range(431,466));
		return name;
	}	
	/// <summary>
	/// The four student types get random character traits. Every other type copies the prefab's
	/// fixed array, which is returned by reference.
	/// </summary>
	private static int[] CreateNpcCharacter(int prefabId)
	{
		int npcType = GameConfig.NpcPrefab.Type[prefabId];
		if(npcType ==  GameConfig.NpcPrefabType_Student 
		   || npcType == GameConfig.NpcPrefabType_ChouStudent
		   || npcType == GameConfig.NpcPrefabType_OtherStudent
		   || npcType == GameConfig.NpcPrefabType_KnockoutStudent) 
		{	//学生
			int charcount = GetNpcCharacterCount(1);//至少1个角色
			if(npcType == GameConfig.NpcPrefabType_ChouStudent ||
			   npcType == GameConfig.NpcPrefabType_KnockoutStudent)
			{
				// Chou and knockout students re-roll with a minimum of two traits, replacing the
				// count rolled just above.
				charcount = GetNpcCharacterCount(2);	//丑学生角色至少2个
			}
			return GetNpcCharacterByRandom(charcount).ToArray();
		}
		else
			return GameConfig.NpcPrefab.Character[prefabId];	//其他值
	}
	/// <summary>
	/// Each TypeProb row i holds a roll range and a threshold. Row i passes when a roll in 0 up to
	/// row[0] falls below row[1], giving i+1 traits. Rows are tried from the last down, so higher
	/// counts are checked first and the first pass wins. If none pass, the result is 1.
	/// </summary>
	public static int GetNpcCharacterCount(int minCount)
	{
		int result = 1;

		// An out-of-range minimum falls back to 1 instead of failing.
		if(minCount < 1 || minCount > GameConfig.NpcCharacter.TypeProb.Length)//校正值
		{
			minCount = 1;
		}
		
		int maxIdx = GameConfig.NpcCharacter.TypeProb.Length - 1;
		for (int i = maxIdx; i >= 0; i--) //随机出角色个数
		{
			if(UnityEngine.Random.Range(0,GameConfig.NpcCharacter.TypeProb[i][0]) < GameConfig.NpcCharacter.TypeProb[i][1])
			{
				result = i+1;
				break;
			}
		}
		
		// Example: three rows and minCount 2. If only row 0 passes, the result 1 is raised to 2.
		if(result < minCount) //检查最小数
		{
			result = minCount;
		}
		return result;
	}
	/// <summary>
	/// Returns one entry per trait slot (GameData.Npc.Character.Count). The first count slots get a
	/// config row index, and the rest get -1.
	/// </summary>
	public static List<int> GetNpcCharacterByRandom(int count)//根据count随机出count个角色ID，没有的为-1
	{
		List<int> result = new List<int>() ;
		List<List<int>> typeTable= new List<List<int>>();//记录类型对应表
		List<List<int>> weightTable= new List<List<int>>();//记录权重
		for (int i = 0; i < GameData.Npc.Character.Count; i++) 
		{
			typeTable.Add(new List<int>());
			weightTable.Add(new List<int>());
		}
		// Buckets config rows by their Type, which selects the slot. Every Type value must be
		// below the slot count or the indexing throws.
		for (int i = 0; i < GameConfig.NpcCharacter.Type.Length; i++) //种类装到对应列表
		{
			typeTable[GameConfig.NpcCharacter.Type[i]].Add(i);
			weightTable[GameConfig.NpcCharacter.Type[i]].Add(GameConfig.NpcCharacter.Weight[i]);
		}
		for (int i = 0; i < GameData.Npc.Character.Count; i++ )
		{
			// Slot i draws only from bucket i, weighted by Weight. Example: 3 slots and count 2
			// gives [row from bucket 0, row from bucket 1, -1].
			if(i<count)
			{
				int idx = Base.GetRandIndexByWeight(weightTable[i].ToArray());
				result.Add(typeTable[i][idx]);
			}
			else
			{
				result.Add(-1);
			}
		}
		return result;
	}
	private static int CreateNpcAge(int prefabId)
	{
		int age=GameConfig.NpcPrefab.Age[prefabId];
		if(GameConfig.NpcPrefab.Type[prefabId] == GameConfig.NpcPrefabType_Student ||
			GameConfig.NpcPrefab.Type[prefabId] == GameConfig.NpcPrefabType_ChouStudent)
		{
			// Only regular and chou students get a random age. The prefab age is scaled by a
			// factor from NewStudentAgeRange and truncated by the cast, so 20 × 1.14 = 22.8
			// becomes 22.
			age = (int)(age * UnityEngine.Random.Range(GameDefine.NewStudentAgeRange[0],GameDefine.NewStudentAgeRange[1]));
		}
		return age;
	}
	private static int CreateNpcLifespan(int prefabId)
	{
		int lifespan=GameConfig.NpcPrefab.Lifespan[prefabId];

		return lifespan;
	}
	private static float CreateNpcTalent(int prefabId)
	{
		float talent = 1.0f;
		int npcType = GameConfig.NpcPrefab.Type[prefabId];
		if( npcType == GameConfig.NpcPrefabType_Student ||	//普通学生
			npcType == GameConfig.NpcPrefabType_ChouStudent || //丑学生
			npcType == GameConfig.NpcPrefabType_KnockoutStudent )	//潜在学生
		{
			// Regular and knockout students first pick a talent band by weight, then a uniform
			// value inside that band. Chou students use a single fixed range.
			if(npcType == GameConfig.NpcPrefabType_Student || npcType == GameConfig.NpcPrefabType_KnockoutStudent)
			{
				int weightIdx = Base.GetRandIndexByWeight(GameDefine.StudentTalentRangeWeight_Normal);
				talent = UnityEngine.Random.Range(GameDefine.StudentTalentRange_Normal[weightIdx][0],
		                                  GameDefine.StudentTalentRange_Normal[weightIdx][1]);
			}
			else if(npcType == GameConfig.NpcPrefabType_ChouStudent)
			{
				talent = UnityEngine.Random.Range(GameDefine.StudentTalentRange_Chou[0],
		                                  GameDefine.StudentTalentRange_Chou[1]);
			}
		}
		else
		{
			// Non-student types take the prefab's stored talent unchanged.
			talent = GameConfig.NpcPrefab.Talent[prefabId];
		}
		return talent;
	}
	//修正各种学生类型的学生头像类型
	private static void ResetNpcIcon_Temp(int pid,int sex,int type)
	{
		// Student types keep the IconId copied from the prefab. Monster-type NPCs get a random
		// IconId from 185 to 190, because Range(185,191) excludes 191. Any other type is left
		// unchanged.
		if(type == GameConfig.NpcPrefabType_Student || type == GameConfig.NpcPrefabType_ChouStudent || type == GameConfig.NpcPrefabType_OtherStudent || type == GameConfig.NpcPrefabType_KnockoutStudent)
		{
		}
		else if(type == GameConfig.NpcPrefabType_Monster)	//捕获的妖怪
		{
			GameData.Npc.IconId[pid] = UnityEngine.Random.Range(185,191);	//妖怪头像
		}
	}
	//设置一个弟子属性
	public static void ResetNpcAttributeByLevel(int PId,int level)
	{
		int prefabId=1;
		for (int i = 0; i < GameConfig.NpcPrefab.Type.Length; i++) 
		{
			if(GameConfig.NpcPrefab.Type[i] == GameConfig.NpcPrefabType_OtherStudent ||
				GameConfig.NpcPrefab.Type[i] == GameConfig.NpcPrefabType_KnockoutStudent)
			{
				if(GameConfig.NpcPrefab.Level[i] == level)
				{
					prefabId = i;
					break;
				}
			}
		}
		int school = GameData.Npc.School[PId];
		// The prefab talent is scaled by a random factor from OtherSchoolNpc_TalentRange.
		float talent = GameConfig.NpcPrefab.Talent[prefabId] * 
							UnityEngine.Random.Range(GameDefine.OtherSchoolNpc_TalentRange[0],
							                GameDefine.OtherSchoolNpc_TalentRange[1]);
		int[] attribute = GameConfig.NpcPrefab.Attribute[prefabId];
		// skill and skilllevel are cloned because they are edited below; attribute and fabao are
		// only read.
		int[] skill = (int[])GameConfig.NpcPrefab.Skill[prefabId].Clone();
		int[] skilllevel = (int[])GameConfig.NpcPrefab.SkillLevel[prefabId].Clone();
		int otherSchoolSkillGradeIndex = Base.GetOtherSchoolSkillGrade();
		int[] otherSkillLevel = GameConfig.School.SkillLevel[otherSchoolSkillGradeIndex];
		if(GameData.World.Time[0] < 180 && //如果游戏时间前6年则降低一个技能等级，目的：使得游戏时间前6年降低不同遭遇学生们的技能对我方的威胁
		   GameData.Npc.Position[PId] != 3) //敌人是普通生才降低
		{//注意：剧情敌人在变更属性时不会调用这函数，故不会被降级
			// Clamped so a level 0 entry cannot go negative.
			skilllevel[3]--;
			if(skilllevel[3] < 0)
			{
				skilllevel[3] = 0;
			}
		}
		// A slot keeps a skill only when both the school grade table and the prefab give it a
		// level above 0. The skill then becomes the NPC school's own skill for that slot, with its
		// level capped at the grade value. Example: prefab level 4 with grade 2 gives level 2.
		// Otherwise the slot is emptied.
		for (int i = 0; i < otherSkillLevel.Length; i++)
		{
			if(otherSkillLevel[i] > 0 && skilllevel[i] > 0)//此处处理 主角学校和npc所在学校同时有技能的情况
			{
				skill[i] = GameConfig.School.Skill[school][i];
				if(skilllevel[i] > otherSkillLevel[i])
				{
					skilllevel[i] = otherSkillLevel[i];		
				}
			}
			else
			{//此处处理 主角学校和npc所在学校不同时有技能的情况
				skill[i] = -1;
			}
		}
		//设置法宝
		int[] fabao = GameConfig.NpcPrefab.Fabao[prefabId];
		// Equals the requested level unless the lookup fell back to prefab row 1.
		GameData.Npc.Level[PId] = GameConfig.NpcPrefab.Level[prefabId];
		GameData.Npc.Fabao01[PId] = fabao[0];
		GameData.Npc.Fabao02[PId] = fabao[1];
		GameData.Npc.Fabao03[PId] = fabao[2];
		//=====
		GameData.Npc.Talent[PId] = talent;
		GameData.Npc.CurLife[PId] = attribute[0];
		GameData.Npc.CurMana[PId] = attribute[1];
		GameData.Npc.MaxLife[PId] = attribute[0];
		GameData.Npc.MaxMana[PId] = attribute[1];
		GameData.Npc.Attack[PId] = attribute[2];
		GameData.Npc.Defence[PId] = attribute[3];
		GameData.Npc.Speed[PId] = attribute[4];
		GameData.Npc.Critical[PId] = attribute[5];
		GameData.Npc.Lifespan[PId] = CreateNpcLifespan(prefabId);
		GameData.Npc.Age[PId] = GameConfig.NpcPrefab.Age[prefabId];
		GameData.Npc.Allegiance[PId] = 100;
		GameData.Npc.Skill01[PId] = skill[0];
		GameData.Npc.Skill02[PId] = skill[1];
		GameData.Npc.Skill03[PId] = skill[2];
		GameData.Npc.Skill04[PId] = skill[3];
		GameData.Npc.Skill05[PId] = skill[4];
		GameData.Npc.Skill06[PId] = skill[5];
		GameData.Npc.Skill01Level[PId] = skilllevel[0];
		GameData.Npc.Skill02Level[PId] = skilllevel[1];
		GameData.Npc.Skill03Level[PId] = skilllevel[2];
		GameData.Npc.Skill04Level[PId] = skilllevel[3];
		GameData.Npc.Skill05Level[PId] = skilllevel[4];
		GameData.Npc.Skill06Level[PId] = skilllevel[5];
		GameData.Npc.Speed[PId] = attribute[4];
		// Injured NPCs stay injured; every other state is reset to study.
		if(GameData.Npc.State[PId] != GameConfig.NpcState_Injury)
			GameData.Npc.State[PId] = GameConfig.NpcState_Study;	//设置成上课状态
		GameData.Npc.Death[PId] = 0;
		// Must come last so the derived values use all base values written above.
		Base.SetNpcRealAttribute(PId);
	}
	//每秒查看npc学习技能概率
	public static void CheckNpcLearning(int PId)
	{
		// Only school 0 NPCs that are not injured learn.
		if(GameData.Npc.School[PId] != 0) //如果不是本派弟子，则直接返回
			return;
		int state = GameData.Npc.State[PId];
		if(state == GameConfig.NpcState_Injury)
			return;
		
		int otherskillcount = 0;
		bool b_haveSSkill = false;
		//先计算已有主技能个数外的其他技能个数
		for (int i = 0; i < GameData.Npc.Skill.Count; i++) 
		{
			int skillId = GameData.Npc.Skill[i][PId];
			if(skillId > -1)
			{
				if(GameConfig.Skill.Type[skillId] > 0)
				{
					otherskillcount++;
				}
				if(GameConfig.Skill.Type[skillId] == 0)
				{
					b_haveSSkill = true;
				}
			}
		}
		// A new skill is attempted only when a type 0 skill is held and the type-above-0 count is
		// below the combined S and B cap.
		if(otherskillcount < (GameDefine.MaxSchoolSkillCount_S+GameDefine.MaxSchoolSkillCount_B) && b_haveSSkill == true) 	
		{
			CheckLearnSkillS(PId);	//检查学习新技能
		}		
		float otherparam = GetLearnSkillOtherparam(PId);
		for (int i = 0; i < GameData.Npc.Skill.Count; i++) 
		{
			int speed = GetLearnSkillSpeed(PId,i,otherskillcount,otherparam);
			// A zero speed means the slot is empty, capped, or its computed gain truncated to 0.
			if(speed > 0)
			{
				AddNpcSkillProgress(PId,i,speed);	//加技能进度
			}
		}
	}
	public static float GetLearnSkillOtherparam(int PId)
	{
		// Position indexes the scale table directly, so it must be a valid index there. VIP NPCs
		// get an extra multiplier.
		float otherparam  = GameDefine.SkillPerAddScale_Position[GameData.Npc.Position[PId]];//获得技能进度点的比例
		if(GameData.Npc.Vip[PId] == 1)
		{	//贵宾：加技能速度
			otherparam *= GameDefine.VipStudentSkillPerAddFactor;
		}
		return otherparam;
	}
	public static int GetLearnSkillSpeed(int PId,int skillIndex,int otherskillcount,float otherparam)
	{
		int result = 0;
		int skillId = GameData.Npc.Skill[skillIndex][PId];
		// Empty slots (-1) return 0.
		if(skillId > -1)	//弟子当前已学习的技能
		{
			// Progress is allowed when the slot's level is below the skill's StudyLevel, or when
			// StudyLevel has reached the skill's last attribute index.
			if(GameData.Npc.SkillLevel[skillIndex][PId] 
			   < GameData.Skill.StudyLevel[skillId]
			   || GameData.Skill.StudyLevel[skillId] >= GameConfig.Skill.AttributeId[skillId].Length - 1)
			{
				float value = GameDefine.MainSkillPerAddBase
					* GameData.Npc.Talent[PId]
						* otherparam 
						* (1.0f + GameConfig.GodBook.Effect1[Base.GetAllGodBookCount(0)]);
				if(GameConfig.Skill.Type[skillId] == 0)	//如果为s武功，增加个大幅度学习效果
				{
					// Type 0 skills learn faster the further the NPC level is above the skill
					// level. Example: level 8, skill level 5 and a step of 0.1 give a factor of
					// 1.3. A negative gap is floored to 1.
					float levelFactor = 1.0f + (GameData.Npc.Level[PId] - GameData.Npc.SkillLevel[skillIndex][PId])
						* GameDefine.LearnSkillSpeedAdd_Level;
					if(levelFactor<1.0f)
						levelFactor = 1.0f;
					value *= levelFactor;
				}
				else
				{
				}
				
				// LessonState 0 applies the lesson effect plus policy effect 7 as an extra
				// multiplier.
				if(GameData.Skill.LessonState == 0)
				{
					value *= GameDefine.Skill_LessonEffect + Base.GetPolicyEffectByType(7);
				}
				float add_eff = 1 + GameData.GetNpcCharacterEffect(PId,10);//角色加武功学习速率
				// The product is truncated to int after the character effect 10 bonus.
				result = (int)(value * add_eff);
			}
		}
		return result;
	}
	public static void CheckLearnSkillS(int PId)
	{
		// NPCs below the minimum learning level never gain new skills.
		if(GameData.Npc.Level[PId] < GameDefine.LearnSkillProbAdd_Level_Min)
			return;

		int skillS=-1;int skillB1=-1;int skillXinfa=-1;
		// The first type 1 skill goes to skillS and any later type 1 skill overwrites skillB1. A
		// type 2 skill is tracked as skillXinfa. When all three are held, nothing more is learned.
		for(int i=0;i<GameData.Npc.Skill.Count;i++)//已装备技能
		{
			int skillId = GameData.Npc.Skill[i][PId];
			if(skillId > -1)
			{
				if(GameConfig.Skill.Type[skillId]==1)
				{
					if(skillS == -1)
						skillS = skillId;
					else
						skillB1=skillId;
				}
				else if(GameConfig.Skill.Type[skillId] == 2)
				{
					skillXinfa=skillId;//心法
				}
			}
		}
		if(skillS > -1 && skillB1 > -1 && skillXinfa > -1)
			return;
	
		for (int i = 0;i < GameData.Skill.StudyLevel.Count;i++) //技能表循环
		{
			// Candidates are unlocked skills (StudyLevel above 0) of type above 0 that the NPC
			// does not already hold.
			if((GameData.Skill.StudyLevel[i]>0)&&
			   (GameConfig.Skill.Type[i] > 0) &&
			   (i != skillS) &&	//过滤弟子已经拥有的技能
			   (i != skillB1) &&
			   (i != skillXinfa))
			{
				int otherskillcount=0;
				int emptySlot = -1;
				// Scans slots from the end, so emptySlot ends as the lowest-index empty slot. The
				// scan also recounts occupied type-above-0 slots.
				for (int j = GameData.Npc.Skill.Count-1;j >= 0;j--)
				{
					int sk=GameData.Npc.Skill[j][PId];		//获取技能栏位情况
					
					if(sk == -1)//取得 空的栏位
					{
						emptySlot = j;
					}
					else if(GameConfig.Skill.Type[sk]>0)
					{
						otherskillcount++;
					}
				}
				// Stops the whole search once the cap is reached.
				if(otherskillcount >= (GameDefine.MaxSchoolSkillCount_S+GameDefine.MaxSchoolSkillCount_B)) break;
					
				if(emptySlot>-1)	//判断是否空栏位可以装技能
				{
					float addProb = 0.0f;
					// Level is clamped to the max before scaling. Example: min 5, max 10 and level
					// 12 give a level bonus of (10 - 5) × factor.
					int fixLevel = GameData.Npc.Level[PId];
					if(fixLevel > GameDefine.LearnSkillProbAdd_Level_Max)
						fixLevel = GameDefine.LearnSkillProbAdd_Level_Max;
					bool b_success = false;
					if(GameConfig.Skill.Type[i] == 1)
					{	//S技能
						addProb += GameData.Npc.Talent[PId] * GameDefine.LearnSkillProbAdd_Talent_S;
						addProb += (fixLevel - GameDefine.LearnSkillProbAdd_Level_Min) * GameDefine.LearnSkillProbAdd_Level_S;
						// Type 1 candidates roll against the S table; type 2 candidates roll
						// against the B table and post a record message on success.
						if(UnityEngine.Random.Range(0.0f,GameDefine.LearnSkillProb_S[0]) < GameDefine.LearnSkillProb_S[1] + addProb)
						{
							b_success = true;
						}
					}
					else if(GameConfig.Skill.Type[i] == 2)
					{	//心法
						addProb += GameData.Npc.Talent[PId] * GameDefine.LearnSkillProbAdd_Talent_B;
						addProb += (fixLevel - GameDefine.LearnSkillProbAdd_Level_Min) * GameDefine.LearnSkillProbAdd_Level_B;
						if(UnityEngine.Random.Range(0.0f,GameDefine.LearnSkillProb_B[0]) < GameDefine.LearnSkillProb_B[1] + addProb)
						{
							b_success = true;
							string text = string.Format(LanguageBase.GetString(1194),GameData.Npc.Name[PId]);
							GameTip.SystemMsg_Special_Record(text);
						}
					}
					if(b_success == true)
					{
						// The new skill starts at level 0 with no progress, and the break limits
						// each call to one new skill.
						GameData.Npc.Skill[emptySlot][PId]=i;
						GameData.Npc.SkillLevel[emptySlot][PId]=0;
						GameData.Npc.SkillProgress[emptySlot][PId]=0;
						break;	//只会学一次
					}
				}
			}
		}
	}
	//其他心法对生命恢复的影响
	public static void CheckNpcLifeRecover(int PId)
	{
		int school = GameData.Npc.School[PId];
		// Applies only to school 0 or higher when EnemySchoolId for that school is -1.
		if(school>-1 && GameData.Schools.EnemySchoolId[school] == -1)
		{
			float recoverSpeed = GameDefine.CurLifeRecoverSpeed;
			if(GameData.Npc.State[PId] != GameConfig.NpcState_Study)
			{	//修改回血速度为非学习状态则为小回血
				recoverSpeed *= GameDefine.LifeRecoverReduceScale;
			}
			if(GameData.Npc.CurLife[PId] < GameData.Npc.MaxLife[PId])
			{
				// Recovery is a share of MaxLife with a floor of 1. Example: MaxLife 250 × 0.002 =
				// 0.5 truncates to 0, so 1 is used.
				int addvalue = (int)(GameData.Npc.MaxLife[PId] * recoverSpeed);
				if(addvalue <= 0)
					addvalue = 1;
				GameData.SetNpcCurLife(PId,addvalue);
			}
		}
	}
	/// <summary>
	/// Each call ages living school 0 NPCs that are not at position 3 by one year and removes one
	/// year of lifespan.
	/// </summary>
	public static void CheckNpcLifespan()
	{
		for (int i = 0; i < GameData.Npc.Name.Count; i++) 
		{
			if(GameData.Npc.Death[i] == 0 &&		//0：活着1：死亡
				GameData.Npc.School[i] == 0 &&		//是否在本校
				GameData.Npc.Position[i] != 3)		//不为导师
			{
				GameData.Npc.Lifespan[i]--;
				GameData.Npc.Age[i]++;
			}
			if(GameData.Npc.School[i] == 0)
			{
				// The warnings test equality, so each fires only on the call where lifespan lands
				// exactly on a threshold. A jump past it, such as a level-up lifespan bonus, skips
				// the tip.
				if(GameData.Npc.Lifespan[i] == GameDefine.ShowWillDieTip_Param2) 
				{
					string str = string.Format(LanguageBase.GetString(1195),GameData.Npc.Name[i],GameDefine.ShowWillDieTip_Param2);
					GameTip.SystemTip(str);
				}
				if(GameData.Npc.Lifespan[i] == GameDefine.ShowWillDieTip_Param1)
				{
					string str = string.Format(LanguageBase.GetString(1195),GameData.Npc.Name[i],GameDefine.ShowWillDieTip_Param1);
					GameTip.SystemTip(str);
				}
			}
		}
		CheckNormalStudentDie();
	}
	public static void CheckNpcLifespan_Second(int PId)
	{
		if(GameData.Npc.School[PId] != 0)	//本派学生
			return;
		if(GameData.Npc.Death[PId] == 1)	//死亡
			return ;
		if(GameData.Npc.Position[PId] == 3)	//导师
			return;
		int state = GameData.Npc.State[PId];
		// Expired NPCs die only in one of these four states; other states, such as injury,
		// postpone death to a later call.
		if(GameData.Npc.Lifespan[PId] <= 0)
		{
			if(state == GameConfig.NpcState_Study ||
			   state == GameConfig.NpcState_Journalist ||
			   state == GameConfig.NpcState_Exorcist ||
			   state == GameConfig.NpcState_Business
			   )
			{
				// When NpcDie refuses, no death tip is shown.
				if(!NpcDie(PId))
					return;
				string str = string.Format(LanguageBase.GetString(1196),GameData.Npc.Name[PId]);
				GameTip.SystemTip(str);
			}
		}
	}
	//检查普通弟子寿命到了，且退学
	public static void CheckNormalStudentDie()
	{
	}		
	//弟子死亡
	public static bool NpcDie(int PId)
	{
		if(GameConfig.NpcPrefab.Type[GameData.Npc.PrefabId[PId]] == GameConfig.NpcPrefabType_Reward)
			return false;					
		GameData.Npc.CurLife[PId] = 0;
		GameData.Npc.Death[PId] = 1;				//死亡
		
		if(GameData.Npc.School[PId] == 0)
		{	//如果是主角学校的
			// Equipped fabao item indices go back to the player's item counts.
			for(int i = 0; i < GameData.Npc.Fabao.Count; i++)
			{
				int fabaoIndex = GameData.Npc.Fabao[i][PId];
				if(fabaoIndex >-1)
				{	//弟子身上法宝归还
					GameData.Player.OurItemsCount[fabaoIndex]++;			
				}
			}
			NpcManager.Game.GetComponent<NpcInfoMenu>().curPId = PId;
			NpcManager.Game.GetComponent<NpcInfoMenu>().NpcLeave();
			GameLogic.UpdatePower();				//更新势力评估
		}
		// School is cleared only after the school 0 checks above, which need its old value.
		GameData.Npc.State[PId] = GameConfig.NpcState_CloseStudy;	//改为退学
		GameData.Npc.School[PId] = -1;
		NpcManager.Game.GetComponent<GameLogic>().UpdateSceneNpcList(PId);
		// Closes the info window only if it is showing this NPC.
		if (NpcManager.Game.GetComponent<UI_NpcInfo>().PId == PId)
		{
			NpcManager.Game.GetComponent<UI_NpcInfo>().CloseWindow();
		}
		return true;
	}
	public static void AddNpcLifespan(int PId, int add)//增加弟子寿命
	{
		// No upper limit is applied here.
		GameData.Npc.Lifespan[PId] += add;
	}
	
	public static void AddNpcCurLife(int PId, int add)
	{
		// Only the upper bound is enforced; the result is clamped to MaxLife.
		GameData.Npc.CurLife[PId] += add;
		if (GameData.Npc.CurLife[PId] > GameData.Npc.MaxLife[PId])
		{
			GameData.Npc.CurLife[PId] = GameData.Npc.MaxLife[PId];
		}
	}
	//用于设置学生与主角的亲密度
	public static void AddStudentAllegiance(int PId,int add)
	{
		// Losses are ignored for reward-type NPCs, for NPCs with character effect 11, and at level
		// 12 or higher.
		if(add < 0) //为减
		{
			if(GameConfig.NpcPrefab.Type[GameData.Npc.PrefabId[PId]] == GameConfig.NpcPrefabType_Reward)
				return;	//此类型不会减亲密度
			//拥有此角色则不会减少亲密度
			if(GameData.GetNpcCharacterEffect(PId,11) > 0)
				return;	
			//等级12及以上不会减少亲密度
			if(GameData.Npc.Level[PId] >= 12)
				return;
		}
		// The head of school 0 never gains or loses allegiance.
		if(PId == GameData.Schools.HeadId[0])
		{//校长不会+亲密度和-亲密度
			return;
		}
		// Gains are capped at the maximum. Example: 95 + 10 with a maximum of 100 gives 100.
		if(GameData.Npc.Allegiance[PId] + add >= GameDefine.StudentMaxAllegiance)
		{
			GameData.Npc.Allegiance[PId] = GameDefine.StudentMaxAllegiance;
		}
		else
			GameData.Npc.Allegiance[PId] += add;
		
		// A loss that reaches 0 or below is clamped to 0, and no message is shown.
		if(GameData.Npc.Allegiance[PId] <= 0 && add < 0)
		{
			GameData.Npc.Allegiance[PId] = 0;
			return;
		}
		
		string text = string.Empty;
		if(add > 0)	//为加
		{
			text = string.Format(LanguageBase.GetString(1197),GameData.Npc.Name[PId]);
		}
		if(add < 0)	//减时
		{
			text = string.Format(LanguageBase.GetString(1198),GameData.Npc.Name[PId]);
		}
		//弟子亲密度少于xx，且Buff编辑状态
		if(GameData.Npc.Allegiance[PId] < GameDefine.StudentLowAllegiance_Lazy && add < 0)
		{
			BuffManager.AddBuff(PId,GameConfig.BuffType_Delay);
			text = string.Format(LanguageBase.GetString(1199),GameData.Npc.Name[PId],GameDefine.StudentLowAllegiance_Lazy);
		}
		//弟子亲密度少于xx
		if(GameData.Npc.Allegiance[PId] < GameDefine.StudentLowAllegiance_Out )
		{
			text = string.Format(LanguageBase.GetString(1200),GameData.Npc.Name[PId],GameDefine.StudentLowAllegiance_Out);
		}
		if(GameData.Npc.Death[PId] == 0)
			GameTip.SystemMsg_Special2(text);	//未退学时显示气泡提示
	}
	
	public static void AddNpcExp(int PId, int add)		//增加弟子经验
	{
		GameData.Npc.Exp[PId] += add;
		CheckNpcLevel(PId);								//检查弟子等级
	}
	
	public static void AddNpcSkillProgress(int PId, int skillIndex, int add)//增加弟子技能经验
	{
		// Progress stops at the skill's StudyLevel. The slot must hold a skill, because its id is
		// used as an index.
		int maxLevel =  GameData.Skill.StudyLevel[GameData.Npc.Skill[skillIndex][PId]];
		if(GameData.Npc.SkillLevel[skillIndex][PId] >= maxLevel)
			return;	//如果弟子的技能等级超出最大了，那么不再增加
		
		int level = GameData.Npc.SkillLevel[skillIndex][PId];
		GameData.Npc.SkillProgress[skillIndex][PId] += add;
		int skillId = GameData.Npc.Skill[skillIndex][PId];
		// The level rises by one when progress exceeds the current level's requirement, unless it
		// is already at the last attribute index. Progress resets to 0 and the excess is lost.
		// Example: 95 + 10 against 100 gives a level-up with progress 0.
		if (GameData.Npc.SkillProgress[skillIndex][PId] > GameConfig.Skill.Progress[skillId][level]
		    && level < GameConfig.Skill.AttributeId[skillId].Length -1)
		{
				GameData.Npc.SkillLevel[skillIndex][PId]++;		//技能等级升级
				GameData.Npc.SkillProgress[skillIndex][PId] = 0;//清空经验
				Base.SetNpcRealAttribute(PId);
		}
		// Only slot 0 progress also counts as NPC experience.
		if(skillIndex == 0) //技能0的经验同时增加弟子经验
			AddNpcExp(PId, add);						//增加弟子经验
	}
	
	public static void CheckNpcLevel(int PId)				//检查弟子等级
	{
		// The last row of the Level table is the cap.
		if(GameData.Npc.Level[PId] >= GameConfig.Level.NameId.Length -1)//弟子等级已经到达满级，那么不再检查
			return;
		// Experience is clamped to the current level's requirement, so it never carries over.
		if(GameData.Npc.Exp[PId] > GameConfig.Level.Condition[GameData.Npc.Level[PId]])
			GameData.Npc.Exp[PId] = GameConfig.Level.Condition[GameData.Npc.Level[PId]];
		// The NPC level cannot pass the slot 0 skill level, and each call raises at most one
		// level.
		if(GameData.Npc.Exp[PId] >= GameConfig.Level.Condition[GameData.Npc.Level[PId]]
		   && GameData.Npc.Level[PId] < GameData.Npc.SkillLevel[0][PId])
		{
			GameData.Npc.Level[PId]++;
			GameData.Npc.Exp[PId] = 0;
			NpcLevelUp(PId, GameData.Npc.Level[PId]);
		}
	}
	
	public static void NpcLevelUp(int PId, int newlevel)	//等级提升
	{
		// The lifespan bonus comes from the table row for the new level.
		int add = GameConfig.Level.LifeSpan[newlevel];
		AddNpcLifespan(PId, add);							//增加寿命
		// The level-up record is written only for school 0 NPCs other than index 0.
		if(GameData.Npc.School[PId] == 0 && PId != 0)
		{
			string text = string.Format(LanguageBase.GetString(1201),GameData.Npc.Name[PId],LanguageBase.GetString(GameConfig.Level.NameId[GameData.Npc.Level[PId]]));
			GameLogic.Record(0,text);
		}
		Base.SetNpcRealAttribute(PId);
		// Power is refreshed after attributes are recomputed.
		GameLogic.UpdatePower();	//等级改变则必须刷新势力评估
	}
	
	/// <summary>
	/// Checks every trait slot; passing -1 matches an empty slot.
	/// </summary>
	public static bool IsHaveTheCharacter(int PId, int character)
	{
		bool result = false;
		for(int i=0;i<GameData.Npc.Character.Count;i++)
		{
			if(GameData.Npc.Character[i][PId] == character)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	#endregion
	
	// Use this for initialization
	void Start () {
        // Game must be assigned here before any NpcDie call.
        Game = GameObject.Find("Game").transform;
    }
}
