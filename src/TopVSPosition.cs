/// <summary>
/// A seat on the battle tables. The values index ModelManager.vs_pos_list, and the tables cast
/// slot numbers to them: 1v1 is 0-1, 2v2 is 2-5, 3v3 is 6-11. Only the seats the code refers to
/// are named.
/// </summary>
public enum TopVSPosition
{
    VS_1V1_POS_1 = 0,
    VS_1V1_POS_2,
    VS_2V2_POS_1,
    VS_2V2_POS_2,
    VS_3V3_POS_1 = 6,
    VS_3V3_POS_2,
    VS_3V3_POS_3,
}
