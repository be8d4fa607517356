/// <summary>
/// Enemies fall into separated ranges: GoodBasic1 to 15 take 1 to 15, EvilBasic1 restarts at 51 so
/// EvilBasic15 is 65, and QuestGiver stands alone at 101.
/// </summary>
public enum EnemyID {
    None,
    GoodBasic1, GoodBasic2, GoodBasic3, GoodBasic4, GoodBasic5, GoodBasic6, GoodBasic7, GoodBasic8, GoodBasic9, GoodBasic10, GoodBasic11, GoodBasic12, GoodBasic13, GoodBasic14, GoodBasic15,
    EvilBasic1=51, EvilBasic2, EvilBasic3, EvilBasic4, EvilBasic5, EvilBasic6, EvilBasic7, EvilBasic8, EvilBasic9, EvilBasic10, EvilBasic11, EvilBasic12, EvilBasic13, EvilBasic14, EvilBasic15,
    QuestGiver=101,
}
