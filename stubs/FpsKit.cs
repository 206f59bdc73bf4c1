// Stand-ins for the FPS kit: the player's hit points, the mouse look's sensitivity, the damage holder of
// a character and the weapon holder behind WeaponSystemControll.WeaponScript. They hold the fields the
// game's scripts read and nothing more.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100;
}

public class SmoothMouseLook : MonoBehaviour
{
    public float sensitivity = 1;
}

public class CharacterDamage : MonoBehaviour { }

public class WeaponScript : MonoBehaviour
{
    public WeaponBehavior CurrentWeaponBehaviorComponent;
}

public class WeaponBehavior : MonoBehaviour
{
    public int bulletsLeft;
    public int ammo;
}
