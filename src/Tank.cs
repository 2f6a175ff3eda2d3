/// <summary>
/// Holds a tank's combat stats. The ModelTank constructor sets currHP to maxHP and maxSpeed to
/// twice the model speed, e.g. speed 1.5 gives 3. The int constructors set maxSpeed equal to speed,
/// which defaults to 1.
/// </summary>
public class Tank {
    public int currHP;
    public int maxHP;
    public int currTemp;
    public int type;
    public int weapon;
    public float speed;
    public float maxSpeed;
    public int shield;
    public int minDmg;
    public int maxDmg;
    public float RPS;
    public int maxTemp = 100;
    public int minTemp = -100;

    public Tank(ModelTank modelTank) {
        maxHP = modelTank.hp;
        speed = modelTank.speed;
        Init();
    }

    public Tank(int maxHP) {
        this.maxHP = currHP = maxHP;
        this.speed = 1;
        this.maxSpeed = speed;
    }

    public Tank(int maxHP, float maxSpeed) {
        this.maxHP = currHP = maxHP;
        this.speed = maxSpeed;
        this.maxSpeed = maxSpeed;
    }
    void Init() {
        currHP = maxHP;
        maxSpeed = 2 * speed;
    }
}
