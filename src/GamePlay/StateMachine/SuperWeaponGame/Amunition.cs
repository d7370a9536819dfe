/*
 * Holds one side's weapons plus an optional sea mine, and passes per-turn, reload and EMP calls on
 * to every weapon in the list. The constructor puts a SimpleShot first and resets each weapon, so
 * index 0 is the plain shot and later indices follow the caller's list order; the fire-button
 * handling in the target-choice state depends on that order. The mine is a separate slot: SetMine
 * fills it, MoveMine and GetLocationMine read its Target, and RemoveMine resets and clears it.
 */
using System.Collections.Generic;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;

namespace Drasanex.Battleship.GamePlay.StateMachine.SuperWeaponGame
{
    public class Amunition
    {
        #region Private Fields

        /// <summary>
        /// This is the caller's own list, so the constructor's Insert also changes the list the
        /// caller holds.
        /// </summary>
        private readonly List<SuperWeaponBase> weapons;
        private BoardSide boardSide;
        private SeaMine mine;

        #endregion

        #region Constructors and Destructors

        public Amunition(List<SuperWeaponBase> weapons)
        {
            this.weapons = weapons;

            this.weapons.Insert(0, new SimpleShot());

            foreach (var weapon in weapons)
            {
                weapon.Reset();
            }
        }

        #endregion

        #region Public Properties

        public bool IsMine
        {
            get { return mine != null; }
        }

        public int Count
        {
            get { return weapons.Count; }
        }

        public IEnumerable<SuperWeaponBase> Weapons
        {
            get { return weapons; }
        }

        #endregion

        #region Public Indexers

        public SuperWeaponBase this[int index]
        {
            get { return weapons[index]; }
        }

        #endregion

        #region Public Methods and Operators

        public void NextTurn()
        {
            foreach (var weapon in Weapons)
            {
                weapon.NextTurn();
            }
        }

        public void SetMine(SeaMine mine)
        {
            this.mine = mine;
        }

        /// <summary>
        /// Precondition: a mine must be set (IsMine is true), because mine is used here without a
        /// null check.
        /// </summary>
        public CellPoint MoveMine(IReadOnlyBoard board)
        {
            mine.SetNextTarget(board);
            return mine.Target;
        }

        public CellPoint GetLocationMine()
        {
            if (mine != null)
            {
                return mine.Target;
            }

            // With no mine, this returns a default CellPoint instead of failing.
            return new CellPoint();
        }

        public void RemoveMine()
        {
            mine.Reset();
            mine = null;
        }

        public void LoadAllWeapon()
        {
            foreach (var weapon in Weapons)
            {
                weapon.ForcedLoad();
            }
        }

        public void EmpAttack()
        {
            foreach (var weapon in Weapons)
            {
                weapon.EmpAttack();
            }
        }

        #endregion
    }
}
