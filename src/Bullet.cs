/*
 * Describes one shot kind: damage range and fire rate come from a ModelBullet when one is given,
 * while force and maxShoot are set per BULLETTYPE by Init, which every constructor calls last.
 */
using UnityEngine;

[RequireComponent( typeof( AudioSource ) )]
public class Bullet
{
	public BULLETTYPE type;
	
	public int temp;
	public int force;
	public float rps = 0f;
	public bool rebound;
	public int maxShoot;
	public int minDMG;
	public int maxDMG;
	public float lifeTime = 3.0f;
	public float maxRange1 = 7f;
	public float maxRange2 = 2.5f;

	public Bullet(ModelBullet bullet)
	{
		this.type = bullet.type;
		this.minDMG = bullet.minDMG;
		this.maxDMG = bullet.maxDMG;
		this.rps = bullet.rps;
		Init();
	}
	public Bullet(BULLETTYPE type)
	{
		this.type = type;
		Init();
	}

	public Bullet(BULLETTYPE type, string tag)
	{
		this.type = type;
		Init();
	}

	/// <summary>
	/// Unity's integer Random.Range excludes the upper bound, so minDMG 5 and maxDMG 10 yield 5 to
	/// 9. The constructors without a ModelBullet leave both at 0, so they give 0.
	/// </summary>
	public int GetDMG()
	{
		return UnityEngine.Random.Range(this.minDMG, this.maxDMG);
	}

	private void Init()
	{
		// Types without a case keep force and maxShoot at 0.
		switch(this.type)
		{
			case BULLETTYPE.NORMAL:
				this.force = 350;
				this.maxShoot = 3;
				break;
				
			case BULLETTYPE.REBOUND:
				this.force = 50;
				this.maxShoot = 3;
				break;
				
			case BULLETTYPE.RAY3:
				this.force = 350;
				this.maxShoot = 0;
				break;
				
			case BULLETTYPE.ARTILLERY:
				this.force = 350;
				this.maxShoot = 0;
				break;
				
			case BULLETTYPE.EXPLOSIVE:
				this.force = 350;
				this.maxShoot = 0;
				break;
			
			case BULLETTYPE.ROCKET:
				this.force = 5;
				this.maxShoot = 0;
				break;
				
			case BULLETTYPE.BOMB:
				this.force = 200;
				this.maxShoot = 0;
				break;
				
			case BULLETTYPE.HUNTER:
				this.force = 350;
				this.maxShoot = 0;
				break;
		}
	}	
}
