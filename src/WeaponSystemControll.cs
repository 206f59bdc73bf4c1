/*
 * Exposes the weapon's script through a static instance, set when Awake runs.
 */
using UnityEngine;

public class WeaponSystemControll : MonoBehaviour
{
    public static WeaponSystemControll instance;
    public WeaponScript WeaponScript;

    void Awake()
    {
        instance = this;
    }
}
