/*
 * Declares six named button kinds; declaration order fixes their integer values.
 */
using UnityEngine;

enum CheetButton { Clothes, Upgrades, Wizard, Weapons, Enemies, Achievements }
