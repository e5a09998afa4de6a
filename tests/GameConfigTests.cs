// Walks GameConfig's tables: a parallel array of the wrong length or an id past its table fails here, not in a test far away.
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using C = GameConfig;

public class GameConfigTests
{
    // Arrays that are not one entry per row of their table: indexed by type/quality, trait count, grade, or one longer.
    static readonly string[] NotPerRow = { "Item.TypeNameId", "Item.QualityNameId", "Item.QualityFabaoNameId",
        "NpcCharacter.TypeProb", "School.SkillLevel", "School.SkillLevelCondition", "Zhen.RepairCost" };

    [Fact]
    public void TablesAreParallelAndIdsPointIntoThem()
    {
        // Every failure is gathered here, so one run reports all broken tables at the final
        // Assert.Empty instead of stopping at the first.
        var bad = new List<string>();
        // A valid id lies between 0 and count - 1, and noneAllowed also lets -1 pass as an empty
        // slot. With count 13, ids 13 and -2 always fail, while -1 fails unless noneAllowed is
        // set.
        void Id(string what, int id, int count, bool noneAllowed = false) { if (id >= count || id < (noneAllowed ? -1 : 0)) bad.Add(what + " " + id); }
        void Len(string what, int n, int want) { if (n != want) bad.Add(what + " length " + n + ", want " + want); }
        // Every public static field of every nested GameConfig type is cast to Array, so each one
        // must be a non-null array.
        foreach (var t in typeof(C).GetNestedTypes())
        {
            // Within one nested type, every field not in NotPerRow must have the length of the
            // first field kept, which is one entry per row.
            var rows = t.GetFields().Where(f => !NotPerRow.Contains(t.Name + "." + f.Name)).Select(f => (f.Name, ((Array)f.GetValue(null)).Length)).ToList();
            foreach (var f in rows) Len(t.Name + "." + f.Name, f.Length, rows[0].Length);
        }
        int items = C.Item.NameId.Length, drops = C.Drop.ItemId.Length, levels = C.Level.NameId.Length, skills = C.Skill.NameId.Length;
        // The fixed sizes pin tables whose length other checks repeat as literals: 22 study
        // entries, 12 scenes and 6 schools.
        Len("Item", items, 98); Len("Level", levels, 13); Len("ManagementStudy", C.ManagementStudy.NameId.Length, 22);
        // RepairCost has one entry more than there are formation levels in Life.
        Len("School.Init", C.School.Init.Length, 6); Len("Scene", C.Scene.NameId.Length, 12); Len("Zhen.RepairCost", C.Zhen.RepairCost.Length, C.Zhen.Life.Length + 1);
        Len("School.SkillLevel", C.School.SkillLevel.Length, C.School.SkillLevelCondition.Length);
        // Which field an item's id points into depends on its Type. Type 0 items have six
        // attributes and a RecoverId into the items. Type 3 items have an Effect that is a
        // WeaponMaker row, and type 4 items an Effect that is a Drop row.
        for (int i = 0; i < items; i++)
        {
            Id("Item.Level", C.Item.Level[i], levels);
            if (C.Item.Type[i] == 0) Len("fabao Attribute " + i, C.Item.Attribute[i].Length, 6);
            if (C.Item.Type[i] == 0) Id("Item.RecoverId", C.Item.RecoverId[i], items);
            if (C.Item.Type[i] == 3) Id("recipe Effect", C.Item.Effect[i], C.WeaponMaker.Cost.Length);
            if (C.Item.Type[i] == 4) Id("drop-bag Effect", C.Item.Effect[i], drops);
        }
        for (int s = 0; s < skills; s++)
        {
            // n is the number of levels of the skill, and Progress, Effect and NeedTime need one
            // entry per level.
            int n = C.Skill.AttributeId[s].Length;
            Len("Skill.Progress " + s, C.Skill.Progress[s].Length, n); Len("Skill.Effect " + s, C.Skill.Effect[s].Length, n); Len("Skill.NeedTime " + s, C.Skill.NeedTime[s].Length, n);
            // The check starts at level 1, so entry 0 of AttributeId is never compared with
            // SkillAttribute.
            for (int l = 1; l < n; l++) Id("Skill.AttributeId", C.Skill.AttributeId[s][l], C.SkillAttribute.Life.Length);
        }
        for (int p = 0; p < C.NpcPrefab.Type.Length; p++)
        {
            Len("NpcPrefab.Attribute " + p, C.NpcPrefab.Attribute[p].Length, 6); Len("NpcPrefab.Skill " + p, C.NpcPrefab.Skill[p].Length, 6);
            Len("NpcPrefab.SkillLevel " + p, C.NpcPrefab.SkillLevel[p].Length, 6); Len("NpcPrefab.Fabao " + p, C.NpcPrefab.Fabao[p].Length, 3);
            Id("NpcPrefab.Level", C.NpcPrefab.Level[p], levels); Id("NpcPrefab.SceneId", C.NpcPrefab.SceneId[p], 12);
            // Each prefab has six skill slots, where -1 is empty. A filled slot's level must index
            // that skill's levels, so a skill with 4 AttributeId entries allows levels 0 to 3.
            for (int k = 0; k < 6; k++)
            {
                int sk = C.NpcPrefab.Skill[p][k];
                Id("NpcPrefab.Skill", sk, skills, true);
                if (sk > -1) Id("NpcPrefab.SkillLevel of prefab " + p, C.NpcPrefab.SkillLevel[p][k], C.Skill.AttributeId[sk].Length);
            }
            foreach (int f in C.NpcPrefab.Fabao[p]) Id("NpcPrefab.Fabao", f, items, true);
            foreach (int c in C.NpcPrefab.Character[p]) Id("NpcPrefab.Character", c, C.NpcCharacter.Type.Length, true);
            // Only the first DropId entry is checked. A Kun boss must point into Drop, and any
            // other prefab may use -1.
            Id("NpcPrefab.DropId", C.NpcPrefab.DropId[p][0], drops, C.NpcPrefab.Type[p] != C.NpcPrefabType_KunBoss);
        }
        for (int d = 0; d < drops; d++)
        {
            Len("Drop.Weight " + d, C.Drop.Weight[d].Length, C.Drop.ItemId[d].Length); Len("Drop.Count " + d, C.Drop.Count[d].Length, C.Drop.ItemId[d].Length);
            Len("Drop.Count2 " + d, C.Drop.Count2[d].Length, C.Drop.Item2Id[d].Length);
            // ItemId stops at its first -1 through TakeWhile, so any entry after it goes
            // unchecked. Item2Id skips every -1 through Where.
            foreach (int i in C.Drop.ItemId[d].TakeWhile(i => i > -1).Concat(C.Drop.Item2Id[d].Where(i => i > -1))) Id("Drop item", i, items);
        }
        for (int r = 0; r < C.WeaponMaker.Cost.Length; r++)
        {
            Len("WeaponMaker.Weight " + r, C.WeaponMaker.Weight[r].Length, C.WeaponMaker.ProductId[r].Length);
            Len("WeaponMaker.MaterialsCount " + r, C.WeaponMaker.MaterialsCount[r].Length, C.WeaponMaker.MaterialsId[r].Length);
            // Every product must be an item. Materials may be -1.
            foreach (int i in C.WeaponMaker.ProductId[r].Concat(C.WeaponMaker.MaterialsId[r].Where(i => i > -1))) Id("WeaponMaker item", i, items);
        }
        // Herb and HerbRecipe share the level index, and each level's recipe must consume exactly
        // what that herb level produces.
        for (int l = 0; l < C.Herb.ProduceId.Length; l++)
        {
            Id("Herb.ProduceId", C.Herb.ProduceId[l], items);
            if (C.HerbRecipe.MaterialsId[l] != C.Herb.ProduceId[l]) bad.Add("HerbRecipe.MaterialsId " + l + " is not Herb.ProduceId");
            Len("HerbRecipe.Weight " + l, C.HerbRecipe.Weight[l].Length, C.HerbRecipe.ProductId[l].Length);
            Len("HerbRecipe.ProduceCount " + l, C.HerbRecipe.ProduceCount[l].Length, C.HerbRecipe.ProductId[l].Length);
            foreach (int i in C.HerbRecipe.ProductId[l]) Id("HerbRecipe.ProductId", i, items);
        }
        // 22 is the ManagementStudy length pinned above, and -1 marks a study with no
        // prerequisite.
        foreach (var front in C.ManagementStudy.FrontUnlock) foreach (int f in front) Id("ManagementStudy.FrontUnlock", f, 22, true);
        foreach (var row in C.School.InitRelation.Concat(C.School.Skill)) Len("School row", row.Length, 6);
        foreach (int sk in C.School.Skill.SelectMany(r => r)) Id("School.Skill", sk, skills, true);
        foreach (int i in C.RandomShop.ItemId) Id("RandomShop.ItemId", i, items);
        for (int i = 0; i < C.Mystery.Type.Length; i++) if (C.Mystery.Type[i] == 0) Id("Mystery.Param01", C.Mystery.Param01[i], items);
        // The character types are 0, 1 and 2.
        foreach (int t in C.NpcCharacter.Type) Id("NpcCharacter.Type", t, 3);
        // GameDefine's ids into these tables
        foreach (int i in GameDefine.LingItems.Concat(GameDefine.KnockoutReward_ItemsId).Append(GameDefine.WeaponMaker_LuckyItemId)) Id("GameDefine item", i, items);
        // Each entry in KunList indexes NpcPrefab and must be a Kun boss.
        foreach (int k in GameDefine.KunList) if (C.NpcPrefab.Type[k] != C.NpcPrefabType_KunBoss) bad.Add("KunList " + k + " is not a Kun prefab");
        // Scene type 0 marks a scene where a school can be founded, which the Kun scene must not
        // be.
        if (C.Scene.Type[GameDefine.KunSceneId] == 0) bad.Add("Kun scene is foundable");
        // Policy ids, including the one cast from the ManagementStudyPos enum, must all index
        // ManagementStudy.
        foreach (int m in GameDefine.SchoolPolicyType.SelectMany(r => r).Concat(new[] { GameDefine.PolicyId_UnlockWeaponMaker, GameDefine.PolicyId_UnlockHerb, (int)GameDefine.ManagementStudyPos.CloseStudyEffect }))
            Id("GameDefine policy", m, C.ManagementStudy.NameId.Length);
        // Guide.Path has one entry more than MaxGuideTipNum.
        Len("Guide.Path", C.Guide.Path.Length, GameDefine.MaxGuideTipNum + 1);
        // An item's quality indexes Item_Back.
        foreach (int q in C.Item.Quality) Id("Item.Quality", q, GameDefine.Item_Back.Length);
        Assert.Empty(bad);
    }
}
