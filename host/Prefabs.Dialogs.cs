// The Resources prefabs under Dialogs/ and Dialogs/PvP/, built as their prefab files hold them: a UI root carrying the
// game component its caller looks for, fields wired (Wiring.Fill), closed parts hidden, list rows as prefabs of their own.
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Scenes
{
    /// <summary>
    /// Each RegisterPrefab call pairs a Resources path with a function that builds the prefab; the
    /// function must return a GameObject, so every builder ends by taking the root component's
    /// gameObject. The second string of each DialogRoot call goes to Fill as its hidden list, and
    /// the third as field=count pairs.
    /// </summary>
    static partial void RegisterDialogPrefabs()
    {
        // The bundle, recharge and VIP dialogs: Dialogs with the packageObject its id 7 shows or hides.
        foreach (string name in new[] { "PanelShopGold", "PanelShopDiamond", "PanelPromotionalRune", "PanelPromotionalItem",
                     "PanelPromotionalGoldDiamond", "PanelBuyAllHero", "PanelVip" })
            EngineLoop.RegisterPrefab("Dialogs/" + name, () => DialogRoot<Dialogs>(name).gameObject);
        // No parts are hidden here, and each count sizes one array field: skillImage=3 gives three
        // skill images and bigSprite=4 four sprites.
        EngineLoop.RegisterPrefab("Dialogs/PaneBuyHero", () => DialogRoot<BuyHero>("PaneBuyHero", "",
            "skillImage=3 nameSkillText=3 bigSprite=4 titleText=2 sprPrice=4").gameObject);
        // A name may appear in both strings: heroAnim and waiting are passed to Fill as hidden and
        // are also given lengths, 2 and 3.
        EngineLoop.RegisterPrefab("Dialogs/PanelContest", () => DialogRoot<ContestControl>("PanelContest", "heroAnim waiting dialogFail",
            "heroAnim=2 buttonHeroImage=5 powerHeroText=2 levelHeroText=2 expBarHeroImage=2 borderChooseContest=3 " +
            "unlockContest=3 unlockContestText=3 waiting=3 turnNumberText=3").gameObject);

        // This builder needs a statement body, because two temporary panels must be removed after
        // DialogRoot has run Fill.
        EngineLoop.RegisterPrefab("Dialogs/PvP/PanelSelectPvP", () =>
        {
            // The wire step runs before Fill. The order inside it matters, because nameFieldText
            // is parented under panelRegister, so panelRegister has to exist first.
            PvPManager pvp = DialogRoot<PvPManager>("PanelSelectPvP", "loadingObject", "", p =>
            {
                // The component's _PvP field points back to this same instance.
                p._PvP = p;
                p.panelRegister = Wiring.Child("panelRegister", p.transform, true);
                p.nameFieldText = Wiring.Add<InputField>("nameFieldText", p.panelRegister.transform);
            });
            // The opened panels are set at run time; the prefab holds none.
            Object.DestroyImmediate(pvp.pvpTempSelectHero);
            Object.DestroyImmediate(pvp.pvpTempSelectEnemy);
            // Clearing the fields after DestroyImmediate leaves them truly empty, rather than
            // holding a destroyed object that only Unity's == reports as null.
            pvp.pvpTempSelectHero = pvp.pvpTempSelectEnemy = null;
            return pvp.gameObject;
        });
        // Every list on the mode 1 enemy panel has five entries, and three of those arrays (anim,
        // slectedHeroObject, flag) are also passed as hidden.
        EngineLoop.RegisterPrefab("Dialogs/PvP/PanelSelectEnemy_PvP_Mode_1", () => DialogRoot<PvPSelectEnemy_Mode_1>("PanelSelectEnemy_PvP_Mode_1",
            "anim slectedHeroObject flag loadingTemp dialogBuyEnergy",
            "anim=5 slectedHeroObject=5 btnEnemy=5 nameUserText=5 flag=5 powerUserText=5 rankUserText=5").gameObject);
        // Mode 2 splits its counts: six anims, selected-hero marks and power texts, but only three
        // enemy buttons, names, flags and ranks.
        EngineLoop.RegisterPrefab("Dialogs/PvP/PanelSelectEnemy_PvP_Mode_2", () => DialogRoot<PvPSelectEnemy_Mode_2>("PanelSelectEnemy_PvP_Mode_2",
            "anim slectedHeroObject flagImage loadingTemp dialogBuyEnergy",
            "anim=6 slectedHeroObject=6 btnSelectEnemy=3 nameUserText=3 flagImage=3 rankUserText=3 powerUserText=6").gameObject);
        // Both hero-select modes share this layout of five per field, and both pass
        // chooseHeroObject as hidden.
        const string heroes = "anim=5 chooseHeroObject=5 unlockHeroObject=5 priceHeroObject=5 powerText=5";
        EngineLoop.RegisterPrefab("Dialogs/PvP/PanelSelectHero_PvP_Mode_1", () => DialogRoot<PvPSelectHero_Mode_1>("PanelSelectHero_PvP_Mode_1", "chooseHeroObject", heroes).gameObject);
        EngineLoop.RegisterPrefab("Dialogs/PvP/PanelSelectHero_PvP_Mode_2", () => DialogRoot<PvPSelectHero_Mode_2>("PanelSelectHero_PvP_Mode_2", "chooseHeroObject", heroes).gameObject);

        // The row prefab is a second DialogRoot root built inside wire, so topRankPrefabs is
        // already set when the outer Fill runs.
        EngineLoop.RegisterPrefab("Dialogs/PvP/PanelLeaderboard_Mode_1", () => DialogRoot<PvPLeaderboard_Mode_1>("PanelLeaderboard_Mode_1", "", "",
            l => l.topRankPrefabs = DialogRoot<TopRank>("TopRank", "flagImage").gameObject).gameObject);
        // PvPLeaderbroad_Mode_2 is used by that name. Both the panel and its TopRankMode2 row get
        // two powerText entries.
        EngineLoop.RegisterPrefab("Dialogs/PvP/PanelLeaderboard_Mode_2", () => DialogRoot<PvPLeaderbroad_Mode_2>("PanelLeaderboard_Mode_2", "", "powerText=2",
            l => l.topRankPrefabs = DialogRoot<TopRankMode2>("TopRankMode2", "flagImage", "powerText=2").gameObject).gameObject);
        EngineLoop.RegisterPrefab("Dialogs/PvP/PanelHistory_Mode_1", () => DialogRoot<PvPHistory_Mode_1>("PanelHistory_Mode_1", "", "", h =>
        {
            // parentHistory is the child that holds history rows, typed as the RectTransform added
            // to it.
            h.parentHistory = Wiring.Child("parentHistory", h.transform).AddComponent<RectTransform>();
            h.frameHistoryPrefab = DialogRoot<FrameHistory>("FrameHistory", "flag",
                "anim=2 flag=2 userNameText=2 powerText=2 rankText=2 sprResult=2").gameObject;
        }).gameObject);
        // This matches mode 1 except for the row: FrameHistoryMode2 has four anims and four power
        // texts, against two each in FrameHistory.
        EngineLoop.RegisterPrefab("Dialogs/PvP/PanelHistory_Mode_2", () => DialogRoot<PvPHistory_Mode_2>("PanelHistory_Mode_2", "", "", h =>
        {
            h.parentHistory = Wiring.Child("parentHistory", h.transform).AddComponent<RectTransform>();
            h.frameHistoryPrefab = DialogRoot<FrameHistoryMode2>("FrameHistoryMode2", "flag",
                "anim=4 flag=2 userNameText=2 powerText=4 rankText=2 sprResult=2").gameObject;
        }).gameObject);
        // The two reward panels differ only in their class. Both pass the icon image and the
        // receive button as hidden, and both have two sprIcon entries.
        EngineLoop.RegisterPrefab("Dialogs/PvP/PanelReward_Mode_1", () => DialogRoot<PvPReward_Mode_1>("PanelReward_Mode_1", "myRewardIconImage buttonReceiveReward", "sprIcon=2").gameObject);
        EngineLoop.RegisterPrefab("Dialogs/PvP/PanelReward_Mode_2", () => DialogRoot<PvPReward_Mode_2>("PanelReward_Mode_2", "myRewardIconImage buttonReceiveReward", "sprIcon=2").gameObject);
    }

    // A prefab root (a UI RectTransform, as the callers stretch it by its offsets) with its component; `wire` sets
    // what Fill can't before Fill fills the rest.
    static T DialogRoot<T>(string name, string hidden = "", string lengths = "", Action<T> wire = null) where T : Component
    {
        // Passing typeof(RectTransform) to the constructor gives the root a RectTransform in place
        // of a plain Transform.
        T c = new GameObject(name, typeof(RectTransform)).AddComponent<T>();
        // When wire is null, this step is skipped and Fill sees only the fresh component.
        wire?.Invoke(c);
        // Whatever Fill hands back is returned as T, and the callers take its gameObject for
        // registration.
        return Wiring.Fill(c, hidden, lengths);
    }
}
