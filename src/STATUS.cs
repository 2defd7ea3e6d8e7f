/// <summary>
/// The zombie abilities, numbered as the rows of the AbnormalState table.
/// </summary>
public enum STATUS
{
    LIFE_UP = 1,
    POWER_UP,
    ATTACKSPEED_UP,
    LIFE_DOWN,
    POWER_DOWN,
    ATTACKSPEED_DOWN,
    NIGHTVISION,
    BLIND,
    ITEMEMISSION,
    ZOMBIERATIOUP,
    ZOMBIERATIODOWN
};
