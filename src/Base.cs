/*
 * Static helpers shared by UI and game logic, all reading the global GameData state tables
 * (indexed by school, npc, policy or book id) and the GameConfig/GameDefine tables, with text
 * resolved through LanguageBase string ids. School 0 is the player's school throughout, and
 * students with School 0 are the player's own. Several helpers build on each other: the relation
 * type feeds relation names, progress text and attack costs; the weighted picker serves loot
 * drops; the battle state feeds its description. Only SetNpcRealAttribute and GetDropReward change
 * game data, the first rewriting an npc's stats, the second passing rolled rewards to
 * ItemManager.GetReward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/**
 * 通用计算
 * 	1.数字转换处理（亿，万，k等等）
	2.倒计时处理
	3.随机加权
	4.真状态描述转换
	5.学校系统描述转换
	6.学校数据相关
 * */
public class Base : MonoBehaviour {
	//缩写数字
	public static string GetSimplifyNum(int num){
		// Values below 10,000,000 print in full; larger ones become millions with one decimal,
		// e.g. 12,345,678 gives "12.3M".
		if(num < 10000000)
			return num.ToString();
		else
			return (num/1000000.0f).ToString("f1") + "M";
	}
	//获取倒计时显示
	public static string GetCountdown(float t){
		// Rounds to whole seconds, then splits into hours, minutes and seconds; e.g. 3725 gives
		// h=1, m=2, s=5, shown as "1:2:5", and 125 gives "2:5", since no part is zero-padded. Zero
		// or negative input returns an empty string.
		int total = (int)Mathf.Round(t);
		int h = 0;
		int m = 0;
		int s = 0;	
		if(total < 60)
			s = total;
		else if(total < 3600){
			m = total/60;
			s = total - m*60;
		}
		else{
			h = total/3600;
			m = (total - h*3600)/60;
			s = (total - h*3600 - m*60);
		}
		if(total <= 0)
			return string.Empty;
		else{
			if(h > 0)
				return h.ToString() + ":" + m.ToString() + ":" + s.ToString();	
			else
				return m.ToString() + ":" + s.ToString();
		}
	}
	
	//随机加权
	public static int GetRandIndexByWeight(int[] probs){
		// A single entry is returned without rolling, whatever its weight.
		if(probs.Length == 1)
			return 0;
		
		int index = 0;
		List<int> list = new List<int>();
		List<int[]> intervalList = new List<int[]>();
		// Builds back-to-back half-open ranges for positive weights only, so zero or negative
		// entries are never picked; e.g. {3,0,5} gives [0,3) for index 0 and [3,8) for index 2.
		int temp = 0;
		for(int i = 0; i < probs.Length ; ++i){
			if(probs[i] > 0){
				list.Add(i);
				intervalList.Add(new int[] { temp, temp + probs[i] });
				temp += probs[i];
			}
		}

		// Integer Random.Range excludes its upper bound, so the roll lies in [0, total); with
		// {3,0,5} a roll of 4 falls in [3,8) and returns index 2.
		int randIndex = UnityEngine.Random.Range(0, intervalList[intervalList.Count - 1][1]);
		for(int i = 0; i < list.Count; ++i){
			if(randIndex >= intervalList[i][0] && randIndex < intervalList[i][1]){
				index = list[i];
				break;
			}
		}

		return index;
	}
	
	//获取镇状态描述
	public static string GetZhenStateDesc(int state){
		// Any state outside 1 to 4 falls through to the last text.
		if(state == 1)
			return LanguageBase.GetString(1074);
		else if(state == 2)
			return LanguageBase.GetString(1075);
		else if(state == 3)
			return LanguageBase.GetString(1076);
		else if(state == 4)
			return LanguageBase.GetString(1077);
		else
			return LanguageBase.GetString(1078);
	}
	
	//获取学校战争状态描述
	public static string GetBattleStateDesc(int schoolId){
		// Every non-negative battle state (0, 1 or 2) shares one description; only -1 gets the
		// other.
		if(GetSchoolBattleState(schoolId) > -1)
			return LanguageBase.GetString(1079);
		else
			return LanguageBase.GetString(1080);
	}
	
	//是否拥有神书
	public static bool SchoolHaveGodBook(int schoolId){
		// Counts the books the world currently assigns to this school, not the per-school
		// ownership flags read by GetAllGodBookCount.
		if(GetGodBookCount(schoolId) > 0)
			return true;
		else
			return false;
	}
	
	//获取两学校之间的战争状态
	public static int GetSchoolBattleState(int schoolId){
		// Only a school with an enemy id above -1 can be in any battle state. The Zhen entries
		// read here are the school's own, not the enemy's, and the checks run in order, so Zhen
		// state 4 with a Zhen level set wins over State.
		int enemySchool = GameData.Schools.EnemySchoolId[schoolId];
		if(enemySchool > -1){
			int zhenState = GameData.Schools.ZhenState[schoolId];
			if(zhenState == 4 && GameData.Schools.ZhenLevel[schoolId] > -1)
				return 0; //镇援助
			else if(GameData.Schools.State[schoolId] == 1)
				return 1; //战争中
			else if(GameData.Schools.State[schoolId] == 2)
				return 2; //占领中
			// This is reached only when State is neither 1 nor 2: with no Zhen level it still
			// counts as war, otherwise it drops through to -1.
			if(GameData.Schools.ZhenLevel[schoolId] <= -1)
				return 1; //战争中
		}
		return -1;
	}
	
	//获取担任神书的数量
	public static int GetGodBookCount(int schoolId){
		int count = 0;
		// GodBook_School maps each book index to the school holding it.
		for(int i = 0; i < GameData.World.GodBook_School.Length; ++i){
			if(GameData.World.GodBook_School[i] == schoolId){
				count += 1;
			}
		}
		return count;
	}
	//拥有的神书数量
	public static int GetAllGodBookCount(int schoolId){
		int count = 0;
		// GodBook is indexed [book][school], where 1 marks that the school has the book.
		for(int i = 0; i < GameData.Schools.GodBook.Count; ++i){
			if(GameData.Schools.GodBook[i][schoolId] == 1){
				count += 1;
			}
		}
		return count;
	}
	//学校没得到的目标学校的神书数量
	public static int GetNotHaveGodBookCountBySchool(int schoolId, int tragetSchoolId){
		int count = 0;
		// Counts the books held by the target school whose flag for schoolId is 0.
		for(int i = 0; i < GameData.World.GodBook_School.Length; ++i){
			if(GameData.World.GodBook_School[i] == tragetSchoolId 
			   && GameData.Schools.GodBook[i][schoolId] == 0){
				count += 1;
			}
		}
		return count;	
	}
	
	//获取学校的总战斗力
	public static int GetSchoolPower(int schoolId){
		int power = GameData.Schools.Power[schoolId];
		return power;
	}
	
	//获取攻击战斗力
	public static int GetSchoolBattlePower(int schoolId, int eSchoolId){
		// Starts from the school's own power, then adds a SchoolBattle_HelpParam share of each
		// other school that schoolId's relation row rates at least friend while the enemy's row
		// rates it below friend, so a school friendly to both sides adds nothing.
		int power = GetSchoolPower(schoolId);
		for(int i = 0; i < GameData.Schools.Relation.Count; ++i){
			if(i != schoolId){
				if(GameData.Schools.Relation[schoolId][i] >= GameDefine.RelationLevel_Friend &&
				   GameData.Schools.Relation[eSchoolId][i] < GameDefine.RelationLevel_Friend){
					power += (int)(GameData.Schools.Power[i] * GameDefine.SchoolBattle_HelpParam);
				}
			}
		}
		// A Zhen level above -1 adds the configured Zhen power for that level on top.
		if(GameData.Schools.ZhenLevel[schoolId] > -1)
			power += GameConfig.Zhen.Power[GameData.Schools.ZhenLevel[schoolId]];
		return power;
		
	}
	
	//获取战斗力排名
	public static List<int> GetSchoolPowerRank(){
		// School 0 is seeded first and is never checked against Death. Each other living school is
		// inserted before the first ranked school of equal or higher power, so the list ascends;
		// e.g. powers 0:50, 1:30, 2:70 give [0], then [1,0], then [1,0,2].
		List<int> playerRank = new List<int>();
		playerRank.Add(0);
		for(int i = 1; i < GameData.Schools.NameId.Count; ++i){
			if(GameData.Schools.Death[i] == 0){
				for(int j = 0; j < playerRank.Count; ++j){
					if(GetSchoolPower(i) <= GetSchoolPower(playerRank[j])){
						playerRank.Insert(j, i);
						break;
					}
					else{
						if(j == playerRank.Count - 1){
							playerRank.Add(i);
							break;
						}
					}
				}
			}
		}
		return playerRank;
	}
	
	//获取败者的名称
	public static string GetKnockoutStudentName(int pId){
		string des = string.Empty;
		// Students of school 0 show their own name, others show a template filled with their
		// school's name, and -1 gives an empty string.
		if(pId > -1){
			int school = GameData.Npc.School[pId];
			if(school == 0){
				des = GameData.Npc.Name[pId];
			}
			else{
				des = string.Format(LanguageBase.GetString(1081), LanguageBase.GetString(GameData.Schools.NameId[school]));
			}	
		}
		return des;
	}
	
	//游戏历史时间
	public static int GetWorldPastTime(){
		int[] worldStartTime = GameDefine.worldStartTime;
		// Only the first element of the time arrays is compared.
		return GameData.World.Time[0] - worldStartTime[0];
	}
	
	//其他职业技能等级
	public static int GetOtherSchoolSkillGrade(){
		int pastTime = GetWorldPastTime();
		int grade = 0;
		// Keeps the last index whose condition pastTime strictly exceeds; with ascending
		// conditions this is the highest grade reached, and 0 when none is passed.
		for(int i = 0; i < GameConfig.School.SkillLevelCondition.Length; ++i){
			if(pastTime > GameConfig.School.SkillLevelCondition[i]){
				grade = i;
			}
		}
		return grade;	
	}
	
	//法宝战斗力
	public static int GetFabaoPower(int itemId){
		int power = 0;
		// Sums each attribute value times its per-attribute weight, truncating each product to int
		// before adding it.
		for(int i = 0; i < GameConfig.Item.Attribute[itemId].Length ; ++i){
			power += (int)(GameConfig.Item.Attribute[itemId][i] * GameDefine.AttributePower[i]);
		}
		return power;
	}
	
	//是否是前置政策
	public static bool IsFrontPolicyUnlock(int policyId){
		bool isUnlock = true;
		// Prerequisites are alternatives: any one finished study unlocks the policy, -1 slots are
		// ignored, and a list with no valid entries counts as unlocked.
		for(int i = 0; i < GameConfig.ManagementStudy.FrontUnlock[policyId].Length; ++i){
			int frontPolicyId = GameConfig.ManagementStudy.FrontUnlock[policyId][i];
			if(frontPolicyId > -1){
				if(GameData.Management.StudyFinishState[frontPolicyId] != 1){
					isUnlock = false;
				}
					
				if(GameData.Management.StudyFinishState[frontPolicyId] == 1){
					isUnlock = true;
					break;
				}
			}
		}
		return isUnlock;
	}
	
	//前置政策名称
	public static string GetFrontPolicyName(int policyId){
		string policyName = string.Empty;
		// Lists the same valid prerequisites as IsFrontPolicyUnlock, joined with "或" to match its
		// any-one rule.
		for(int i = 0; i < GameConfig.ManagementStudy.FrontUnlock[policyId].Length; ++i){
			int frontPolicyId = GameConfig.ManagementStudy.FrontUnlock[policyId][i];
			if(frontPolicyId > -1){
				if(policyName == string.Empty){
					policyName = LanguageBase.GetString(GameConfig.ManagementStudy.NameId[frontPolicyId]);
				}else{
					policyName = policyName + "或" + LanguageBase.GetString(GameConfig.ManagementStudy.NameId[frontPolicyId]);
				}
			}
		}
		return policyName;
	}
	
	//政策效果
	public static float GetPolicyEffectByType(int policyType){
		float rate = 0;
		// Adds the effect of every finished study whose effect type matches; the result is 0 if
		// none apply.
		for(int i = 0; i < GameConfig.ManagementStudy.EffectType.Length; ++i){
			if(GameData.Management.StudyFinishState[i] == 1){
				if(GameConfig.ManagementStudy.EffectType[i] == policyType){
					rate += GameConfig.ManagementStudy.Effect[i];
				}
			}
		}
		return rate;
	}
	//得到事件记录
	public static string GetEventRecord(int eventType, int count){
		string des = string.Empty;
		int num = 0;
		// Walks the log from its end, so the newest matching records come first, one per line, and
		// stops after count matches. The check follows the append, so a count of 0 or less still
		// yields one record.
		for(int i = GameData.Player.EventRecord.Count - 1 ; i >= 0 ; --i){
			if(GameData.Player.EventRecordType[i] == eventType){
				if(des == string.Empty){
					des = GameData.Player.EventRecord[i];
					num += 1;
				}
				else{
					des = des + "\n" + GameData.Player.EventRecord[i];
					num += 1;
				}
				if(num >= count)
					break;
			}
		}
		return des;
	}
	
	//显示技能信息
	public static string GetSkillInfo_ShowNext(int skill, int level){
		// Level 0 or below still builds the level-1 text, so an unlearned skill previews what
		// learning it gives.
		int showLevel = level;
		if(level <= 0)
			showLevel = 1;
		string curDesc = GetSkillInfo(skill, showLevel);
		string des = string.Empty;
		string nextDesc = string.Empty;
		string desLevel = string.Empty;
		if(level > 0){
			des = curDesc + "\n\n";
			desLevel = LanguageBase.GetString(1082);//下级 text
			// Index 0 of AttributeId is never used, so Length - 1 is the top level; e.g. with 6
			// entries, level 5 shows the max label and no next text.
			if(level >= GameConfig.Skill.AttributeId[skill].Length - 1){
				desLevel = LanguageBase.GetString(1083); //满级 text
				nextDesc = string.Empty;
			}
			else
				nextDesc = GetSkillInfo(skill, showLevel + 1);
		}
		else{
			// An unlearned skill has no current block; the label is followed directly by the
			// level-1 text.
			desLevel = LanguageBase.GetString(1084);//当前 text
			nextDesc = curDesc;
		}
		return des + desLevel + nextDesc;
	}
	
	//显示技能信息
	public static string GetSkillInfo(int skill, int level){
		string des = string.Empty;
		// Levels below 1 give an empty string, and levels past the table are clamped to the top
		// level.
		if(level < 1)
			return des;
		
		if(level > GameConfig.Skill.AttributeId[skill].Length - 1)
			level = GameConfig.Skill.AttributeId[skill].Length - 1;
		
		int attrId = GameConfig.Skill.AttributeId[skill][level];
		string info = LanguageBase.GetString(GameConfig.Skill.InfoId[skill]);
		string levelDesc = LanguageBase.GetString(GameConfig.Level.NameId[level]);
		
		// Type 0 skills fill the template with the level name plus life, attack and defence; other
		// skills pick a single stat by skill id, and ids not listed leave the text empty.
		if(GameConfig.Skill.Type[skill] == 0)
			des = string.Format(info, levelDesc, GameConfig.SkillAttribute.Life[attrId],
				GameConfig.SkillAttribute.Attack[attrId],GameConfig.SkillAttribute.Defence[attrId]);
		else if(skill == 3 || skill == 4)
			des = string.Format(info, GameConfig.SkillAttribute.Attack[attrId]);
		else if(skill == 5 || skill == 6)
			des = string.Format(info, GameConfig.SkillAttribute.Defence[attrId]);
		else if(skill == 7)
			des = string.Format(info, GameConfig.SkillAttribute.Critical[attrId]);
		else if (skill == 8)
			des = string.Format(info, GameConfig.SkillAttribute.Defence[attrId]);
		
		return des;
	}
	
	//获得掉落奖励
	public static void GetDropReward(int dropId, int count){
		// Gathers the rewards from every roll into one list, which is handed to
		// ItemManager.GetReward once at the end.
		List<int[]> item = new List<int[]>();
		for(int i = 0; i < count; ++i){
			List<int> probs = new List<int>();
			// The weighted item table ends at the first -1 id, so later weights are ignored and
			// indices stay aligned with ItemId.
			for(int j = 0; j < GameConfig.Drop.ItemId[dropId].Length; ++j){
				if(GameConfig.Drop.ItemId[dropId][j] > -1){
					probs.Add(GameConfig.Drop.Weight[dropId][j]);
				}
				else	
					break;
			}
			if(probs.Count > 0){
				int index = GetRandIndexByWeight(probs.ToArray());
				int itemId = GameConfig.Drop.ItemId[dropId][index];
				int itemCount = GameConfig.Drop.Count[dropId][index];
				int herbKey = -1;
				// If the rolled item is a herb product and the player's herb level is above its
				// tier, the item becomes the product of the current herb level; e.g. rolling tier
				// 1 with HerbLevel 3 yields ProduceId[3].
				for(int j = 0; j < GameConfig.Herb.ProduceId.Length; ++j){
					if(itemId == GameConfig.Herb.ProduceId[j]){
						herbKey = j;
						break;
					}
				}
				if(herbKey > -1 && GameData.Herb.HerbLevel > herbKey){
					itemId = GameConfig.Herb.ProduceId[GameData.Herb.HerbLevel];
				}
				item.Add(new int[]{itemId, itemCount});
			}
			if(GameConfig.Drop.Money_Max[dropId] > 0){
				int itemId = -2;//编码：物品-1，金钱-2
				// Integer Random.Range excludes the max, so the amount runs from Money_Min to
				// Money_Max - 1; the gem amount below works the same way.
				int itemCount = UnityEngine.Random.Range(GameConfig.Drop.Money_Min[dropId] , 
				                                         GameConfig.Drop.Money_Max[dropId]);
				item.Add(new int[]{itemId, itemCount});
			}
			if(GameConfig.Drop.Gem_Max[dropId] > 0){
				int itemId = -1; //编码：物品-1，金钱-2
				int itemCount = UnityEngine.Random.Range(GameConfig.Drop.Gem_Min[dropId],
				                                         GameConfig.Drop.Gem_Max[dropId]);
				item.Add(new int[]{itemId, itemCount});
			}
			// Fixed extra items are added on every roll, skipping -1 ids and zero counts.
			for(int k = 0; k < GameConfig.Drop.Item2Id[dropId].Length; ++k){
				if(GameConfig.Drop.Item2Id[dropId][k] > -1 && GameConfig.Drop.Count2[dropId][k] > 0){
					item.Add(new int[]{GameConfig.Drop.Item2Id[dropId][k], GameConfig.Drop.Count2[dropId][k]});
				}
			}
		}
		if(item.Count > 0)
			ItemManager.GetReward(item);
	}
	
	//获取两学校的关系类型
	public static int GetSchoolsRelaitionType(int school1, int school2){
		// Bands are tested in order: at or below the archenemy level, then below 0, then below the
		// friend level, then below the best-friend level, and otherwise best friend.
		if(GameData.Schools.Relation[school1][school2] <= GameDefine.RelationLevel_Archenemy)
			return GameConfig.Relation_Archenemy;
		else if(GameData.Schools.Relation[school1][school2] < 0)
			return GameConfig.Relation_Bad;
		else if(GameData.Schools.Relation[school1][school2] < GameDefine.RelationLevel_Friend)
			return GameConfig.Relation_Peace;
		else if(GameData.Schools.Relation[school1][school2] < GameDefine.RelationLevel_BestFriend)
			return GameConfig.Relation_Friend;
		else
			return GameConfig.Relation_BestFriend;
	}
	//获取两学校的关系名称
	public static string GetSchoolsRelaitionName(int school1, int school2){
		string name = string.Empty;
		// Maps the band from GetSchoolsRelaitionType to its text; any other type leaves an empty
		// string.
		int type = GetSchoolsRelaitionType(school1, school2);
		if(type == GameConfig.Relation_Archenemy){
			name = LanguageBase.GetString(1085);
		}else if(type == GameConfig.Relation_Bad){
			name = LanguageBase.GetString(1086);
		}else if(type == GameConfig.Relation_Peace){
			name = LanguageBase.GetString(1087);
		}else if(type == GameConfig.Relation_Friend){
			name = LanguageBase.GetString(1088);
		}else if(type == GameConfig.Relation_BestFriend){
			name = LanguageBase.GetString(1089);
		}
		return name;
	}
	//获取两学校的关系进度
	public static string GetSchoolsRelaitionProgress(int school1, int school2){
		string des = string.Empty;
		int type = GetSchoolsRelaitionType(school1, school2);
		// Shows the raw value over the boundary toward the next band; e.g. Peace shows
		// "value/RelationLevel_Friend" and Bad shows "value/0", while best friend repeats its own
		// threshold because no higher band exists.
		int relation = GameData.Schools.Relation[school1][school2];
		if(type == GameConfig.Relation_Archenemy){
			des = string.Format("{0}/{1}",relation, GameDefine.RelationLevel_Archenemy);
		}else if(type == GameConfig.Relation_Bad){
			des = string.Format("{0}/{1}",relation, 0);
		}else if(type == GameConfig.Relation_Peace){
			des = string.Format("{0}/{1}",relation, GameDefine.RelationLevel_Friend);
		}else if(type == GameConfig.Relation_Friend){
			des = string.Format("{0}/{1}",relation, GameDefine.RelationLevel_BestFriend);
		}else if(type == GameConfig.Relation_BestFriend){
			des = string.Format("{0}/{1}",relation, GameDefine.RelationLevel_BestFriend);
		}
		return des;
	}
	
	//获取奖励道具ID
	public static int GetKnockoutRewardItemId(){
		int key = 0;
		// Picks the last reward tier whose time condition the current world time strictly exceeds,
		// or tier 0 when none is passed.
		for(int i = 0; i < GameDefine.KnockoutReward_Condition.Length; ++i){
			if(GameData.World.Time[0] > GameDefine.KnockoutReward_Condition[i]){
				key = i;
			}
		}
		return GameDefine.KnockoutReward_ItemsId[key];
	}

	//获取学校游说参数
	public static int GetSchoolFriendParam(int schoolId){
		int num = 0;
		
		if(schoolId == 0){//玩家
			// The player sums the friend parameter of every finished study.
			for(int i = 0 ; i < GameData.Management.StudyFinishState.Count ; ++i){
				if(GameData.Management.StudyFinishState[i] == 1){
					num += GameConfig.ManagementStudy.FriendParam[i];
				}
			}
		}else{
			// Other schools use their preset policy list, where the i-th entry counts once world
			// time reaches SchoolPolicyCondition[i].
			int[] types = GameDefine.SchoolPolicyType[GameData.Schools.PolicyType[schoolId]];
			for(int i = 0 ; i < types.Length ; ++i){
				if(GameData.World.Time[0] >= GameDefine.SchoolPolicyCondition[i]){
					num += GameConfig.ManagementStudy.FriendParam[types[i]];
				}
			}
		}
		return num;
	}
	
	//获取未加入的宗教数量
	public static int GetSchoolNewBeliefCount(){
		int num = 0;
		for(int i = 0; i < GameData.Belief.State.Count ; ++i){
			// States 0 and 2 both count as not joined.
			if(GameData.Belief.State[i] == 0 || GameData.Belief.State[i] == 2){
				num += 1;		
			}
		}
		return num;
	}
	
	//设置头像
	public static void SetNpcHeadIcon(int npcId, Transform headiconObj){
		// Hides every child first, so only the layers set below stay visible.
		foreach(Transform child in headiconObj){
			child.gameObject.SetActive(false);
		}
		// No npc shows the background icon alone, and a fixed icon replaces the layered portrait.
		if(npcId <= -1){
			headiconObj.Find("icon").GetComponent<Image>().sprite = GameLogic.Icons[GameDefine.DepartmentNpcBackgroundIconId];
			headiconObj.Find("icon").gameObject.SetActive(true);
			return;
		}
		int fixedIconId = GameData.Npc.IconId[npcId];
		if(fixedIconId > -1){
			headiconObj.Find("icon").GetComponent<Image>().sprite = GameLogic.Icons[fixedIconId];
			headiconObj.Find("icon").gameObject.SetActive(true);
			return;
		}
		// Layered portraits use children named "0", "1" and so on, one per HeadIcon row, each
		// taking that row's icon for this npc.
		for(int i = 0; i < GameData.Npc.HeadIcon.Count; ++i){
			headiconObj.Find(i.ToString()).GetComponent<Image>().sprite = GameLogic.Icons[GameData.Npc.HeadIcon[i][npcId]];
			headiconObj.Find(i.ToString()).gameObject.SetActive(true);
		}
	}
	
	//设置NPC实际属性（弟子、怪物）
	public static void SetNpcRealAttribute(int npcId){
		// Level 0 npcs and boss prefabs keep their stored stats untouched.
		if(GameData.Npc.Level[npcId] == 0)
			return;
		int type = GameConfig.NpcPrefab.Type[GameData.Npc.PrefabId[npcId]];
		if(type == GameConfig.NpcPrefabType_Boss || type == GameConfig.NpcPrefabType_KunBoss)
		    return;
		// temp holds life, attack and defence rebuilt from zero: each learned skill's attribute
		// row, plus the item in Fabao slot 0, which supplies attribute columns 0, 2 and 3.
		int[] temp = new int[3];
		for(int i = 0; i < GameData.Npc.Skill.Count; ++i){
			int skill = GameData.Npc.Skill[i][npcId];
			int skillLevel = GameData.Npc.SkillLevel[i][npcId];
			if(skill > -1 && skillLevel > 0){
				temp[0] += GameConfig.SkillAttribute.Life[GameConfig.Skill.AttributeId[skill][skillLevel]];
				temp[1] += GameConfig.SkillAttribute.Attack[GameConfig.Skill.AttributeId[skill][skillLevel]];
				temp[2] += GameConfig.SkillAttribute.Defence[GameConfig.Skill.AttributeId[skill][skillLevel]];
			}
		}
		int fabao = GameData.Npc.Fabao[0][npcId];
		if(fabao > -1){
			temp[0] += GameConfig.Item.Attribute[fabao][0];
			temp[1] += GameConfig.Item.Attribute[fabao][2];
			temp[2] += GameConfig.Item.Attribute[fabao][3];
		}
		int curLife = GameData.Npc.CurLife[npcId];
		int maxLife = GameData.Npc.MaxLife[npcId];
		// Current life is set to the new max when it was full or would exceed it, and is otherwise
		// kept; e.g. 100/100 with a new max of 120 becomes 120, while 80/100 with a new max of 90
		// stays 80.
		if(curLife >= maxLife){
			GameData.Npc.CurLife[npcId] = temp[0];
		}else if(curLife >= temp[0]){
			GameData.Npc.CurLife[npcId] = temp[0];
		}
		
		GameData.Npc.MaxLife[npcId] = temp[0];
		GameData.Npc.Attack[npcId] = temp[1];
		GameData.Npc.Defence[npcId] = temp[2];
	}
	
	//NPC特性数量
	public static int GetNpcCharacterCount(int npcId) {
		int count = 0;
		for(int i = 0; i < GameData.Npc.Character.Count; ++i) {
			if(GameData.Npc.Character[i][npcId] > -1) {
				count += 1;
			}
		}
		return count;
	}
	
	//NPC所在地点名称
	public static string GetNpcAtSceneName(int npcId)
	{
		int sceneId = GameData.Npc.SceneId[npcId];
		// No scene gives an empty name. Special states override the scene name, and an exorcist in
		// neither slot keeps it.
		if(sceneId <= -1)
			return string.Empty;
		
		string desc = LanguageBase.GetString(GameConfig.Scene.NameId[sceneId]);
		int state = GameData.Npc.State[npcId];
		if(state == GameConfig.NpcState_Journalist){
			desc = LanguageBase.GetString(860);
		}
		else if(state == GameConfig.NpcState_Belief){
			desc = LanguageBase.GetString(814);
		}
		else if(state == GameConfig.NpcState_Exorcist){
			if(GameData.Exorcist.ExorcistId[0] == npcId){
				desc = LanguageBase.GetString(1238);
			}else if(GameData.Exorcist.ExorcistId[1] == npcId){
				desc = LanguageBase.GetString(1239);
			}
		}
		else if(state == GameConfig.NpcState_Business){
			desc = LanguageBase.GetString(1240);
		}
		return desc;
	}
	
	//NPC所在地点名称排序ID
	public static int GetNpcAtSceneIdToSort(int npcId)
	{
		int sceneId = GameData.Npc.SceneId[npcId];
		int state = GameData.Npc.State[npcId];
		// Special states replace the scene id with fixed keys 101 to 104, grouping them in the
		// order journalist, belief, exorcist, business; otherwise the raw scene id is returned,
		// possibly -1.
		if(state == GameConfig.NpcState_Journalist){
			sceneId = 101;
		}
		else if(state == GameConfig.NpcState_Belief){
			sceneId = 102;
		}
		else if(state == GameConfig.NpcState_Exorcist){
			sceneId = 103;
		}
		else if(state == GameConfig.NpcState_Business){
			sceneId = 104;
		}
		return sceneId;
	}
	
	//是否有符合条件的驱魔弟子
	public static bool HaveStudentCanBeExorcist(int index){
		bool have = false;
		// A candidate must belong to school 0, meet the level for this exorcist slot, hold
		// position 0, be studying and be in the player school's scene. The player must also have
		// more money than BusinessCost, which is checked inside the loop for every candidate.
		int level = GameDefine.ExorcistNeedLevel[index];
		for(int i = 0; i < GameData.Npc.Level.Count; ++i){
			if(GameData.Player.Money > GameDefine.BusinessCost && GameData.Npc.School[i] == 0 
			   && GameData.Npc.Level[i] >= level 
			   && GameData.Npc.Position[i] == 0
			   && GameData.Npc.State[i] == GameConfig.NpcState_Study 
			   && GameData.Npc.SceneId[i] == GameData.Schools.SceneId[0]){
				have = true;
				break;
			}
		}
		return have;
	}
	
	//是否有符合条件的商人弟子
	public static bool HaveStudentCanBeBusiness(int index){
		bool have = false;
		// Uses the same candidate test as the exorcist check, but with the fixed business level
		// and no money condition.
		int level = GameDefine.BusinessNeedLevel;
		for(int i = 0; i < GameData.Npc.Level.Count; ++i){
			if(GameData.Npc.School[i] == 0 
			   && GameData.Npc.Level[i] >= level 
			   && GameData.Npc.Position[i] == 0
			   && GameData.Npc.State[i] == GameConfig.NpcState_Study 
			   && GameData.Npc.SceneId[i] == GameData.Schools.SceneId[0]){
				have = true;
				break;
			}
		}
		return have;
	}
	
	//获取学校攻击花费
	public static int GetSchoolsAttackCost(int school, int targetschool){
		int costNum = 0;
		// The player's attacks cost money and other schools' attacks cost power, scaled by
		// relation type with integer division; e.g. a base of 1000 gives 250 against an archenemy,
		// 500 against a bad relation and 1000 otherwise. The <= tests need the archenemy and bad
		// type values to be the lowest.
		int type = GetSchoolsRelaitionType(school, targetschool);
		if(school == 0){
			if(type <= GameConfig.Relation_Archenemy){
				costNum = GameDefine.SchoolBattle_MoneyCost / 4 ;
			}else if(type <= GameConfig.Relation_Bad){
				costNum = GameDefine.SchoolBattle_MoneyCost / 2 ;
			}else{
				costNum = GameDefine.SchoolBattle_MoneyCost ;
			}
		}else{
			if(type <= GameConfig.Relation_Archenemy){
				costNum = GameDefine.SchoolBattle_PowerCost / 4 ;
			}else if(type <= GameConfig.Relation_Bad){
				costNum = GameDefine.SchoolBattle_PowerCost / 2 ;
			}else{
				costNum = GameDefine.SchoolBattle_PowerCost ;
			}
		}
		return costNum;
	}
}
