using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class DialogPrefabTests
{
    [Fact]
    public void EveryDialogPathInstantiatesWithTheComponentItsCallerLooksFor()
    {
        Play.NewSave();
        Play.Start();
        var paths = new (string, Type)[]
        {
            ("Dialogs/PanelShopGold", typeof(Dialogs)), ("Dialogs/PanelShopDiamond", typeof(Dialogs)),
            ("Dialogs/PaneBuyHero", typeof(BuyHero)), ("Dialogs/PanelPromotionalRune", typeof(Dialogs)),
            ("Dialogs/PanelPromotionalItem", typeof(Dialogs)), ("Dialogs/PanelPromotionalGoldDiamond", typeof(Dialogs)),
            ("Dialogs/PanelBuyAllHero", typeof(Dialogs)), ("Dialogs/PanelContest", typeof(ContestControl)),
            ("Dialogs/PanelVip", typeof(Dialogs)), ("Dialogs/PvP/PanelSelectPvP", typeof(PvPManager)),
            ("Dialogs/PvP/PanelSelectEnemy_PvP_Mode_1", typeof(PvPSelectEnemy_Mode_1)),
            ("Dialogs/PvP/PanelSelectEnemy_PvP_Mode_2", typeof(PvPSelectEnemy_Mode_2)),
            ("Dialogs/PvP/PanelSelectHero_PvP_Mode_1", typeof(PvPSelectHero_Mode_1)),
            ("Dialogs/PvP/PanelSelectHero_PvP_Mode_2", typeof(PvPSelectHero_Mode_2)),
            ("Dialogs/PvP/PanelLeaderboard_Mode_1", typeof(PvPLeaderboard_Mode_1)),
            ("Dialogs/PvP/PanelLeaderboard_Mode_2", typeof(PvPLeaderbroad_Mode_2)),
            ("Dialogs/PvP/PanelHistory_Mode_1", typeof(PvPHistory_Mode_1)), ("Dialogs/PvP/PanelHistory_Mode_2", typeof(PvPHistory_Mode_2)),
            ("Dialogs/PvP/PanelReward_Mode_1", typeof(PvPReward_Mode_1)), ("Dialogs/PvP/PanelReward_Mode_2", typeof(PvPReward_Mode_2)),
        };
        foreach ((string path, Type type) in paths)
        {
            var panel = Object.Instantiate(Resources.Load(path, typeof(GameObject))) as GameObject;
            Assert.True(panel.GetComponent(type) != null, path);
            Assert.NotNull(panel.GetComponent<RectTransform>());
            Object.DestroyImmediate(panel);
        }
        Assert.Empty(EngineLoop.Exceptions);
    }
}
