// The weapon as it was before an upgrade, kept for the upgrade success page's before/after view.
using System.Collections.Generic;

namespace MelvaLio.Model
{
    public class WeaponModel
    {
        private static WeaponModel instance;

        /// <summary>
        /// Creates the shared instance on the first call and returns that same instance afterwards,
        /// so values saved through it are seen by every caller.
        /// </summary>
        public static WeaponModel GetInstance()
        {
            if (instance == null)
            {
                instance = new WeaponModel();
            }
            return instance;
        }

        public Dictionary<string, double> WeaponCompropDic { get; private set; }

        public double OldWeaponLevel { get; private set; }

        public double OldWeaponFire { get; private set; }

        public double OldWeaponDamage { get; private set; }

        public void SetOldWeaponMode(PlayerWeaponModel weapon)
        {
            // The dictionary is copied, so later changes to the weapon's own property map leave
            // the saved before-values alone.
            WeaponCompropDic = new Dictionary<string, double>(weapon.WeaponPropDic);
            OldWeaponLevel = weapon.Level;
            OldWeaponFire = weapon.WeaponFirePower;
            OldWeaponDamage = weapon.WeaponAttack;
        }

        /// <summary>
        /// Clears the saved values; WeaponCompropDic is null again until SetOldWeaponMode runs.
        /// </summary>
        public void ResetMode()
        {
            WeaponCompropDic = null;
            OldWeaponLevel = 0;
            OldWeaponFire = 0;
            OldWeaponDamage = 0;
        }
    }
}
