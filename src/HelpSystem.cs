/*
 * Decides whether and when to show a move hint on the gem board, and finds candidate three-gem
 * matches. Join stamps a time. NewGemOrder takes each new board, clears the shown plan and
 * schedules the next hint time. Update, called repeatedly, builds one plan once that time has
 * passed and passes it to GemFrame.setHelpArrow. Joinable tests three gems for a match, Get3InRows
 * sweeps the board with it, and GetLine reads the gems along one axis through a position. All
 * state is static, so only one board is tracked at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class HelpSystem
{
    /// <summary>
    /// Time of the last Join call, read by NewGemOrder.
    /// </summary>
    static TimeSpan LastJoinTime;


    public static bool IsHelpingEnabled => false;

    public static void Join() {
        LastJoinTime = GamePlace.getTime();
    }

    /// <summary>
    /// Game time after which Update may build a hint for the current board.
    /// </summary>
    static TimeSpan NewTipTime;
    static bool enabled = false;
    static GemInfo[,] currentOrder;
    public static void NewGemOrder(GemInfo[,] newOrder) {
        currentOrder = newOrder;
        // Clearing the plan lets Update build a fresh hint for the new board.
        plan = null;

        // Example: at level 20, t = 20 × 0.75 + 3 + (20 − 17) × 3 = 27.
        int level = _Save.saveData.CurrentEvolution.Level;
        float t = level * 0.75f + 3f
            +(level > 17 ? (level - 17)*3: 0);

        t /= (float)LastJoinTime.TotalSeconds;
        t = 0.59f;

        // A hint is only scheduled when helping is on, the help-system flag is set, the mode is
        // story or training, and the current stage is below 5.
        enabled = IsHelpingEnabled && _Save.saveData.CurrentGameHistory.otherDatas[GameHistory.DATA_HELP_SYSTEM]
            && (GamePlace.Mode == GameMode.NORMAL || GamePlace.Mode == GameMode.TRAINING)
            && _Save.saveData.CurrentStages.currentStage < 5;

        // The TimeSpan takes the whole seconds of t and the leftover milliseconds: with t = 0.59
        // that is 0 s and 590 ms from now.
        NewTipTime = GamePlace.getTime().Add(new TimeSpan(0, 0, 0, (int)t, (int)(t * 1000) % 1000));
    }

    /// <summary>
    /// Hint currently shown. While it is non-null, Update builds no other hint until NewGemOrder
    /// resets it.
    /// </summary>
    static Move plan = null;
    public static void Update() {
        if (enabled && plan == null && GamePlace.getTime() > NewTipTime) {
            plan = calculatePlan();
            GemFrame.setHelpArrow(plan);
        }
    }

    /// <summary>
    /// Call counter that picks which fixed move calculatePlan returns.
    /// </summary>
    static int n;

    static Move calculatePlan() {
        var v = Get3InRows(currentOrder);
        n++;
        // n is raised before the switch, so the first call (n = 1) returns the case 1 move, and
        // the six moves then repeat in order.
        switch (n % 6)
        {
            case 0: return new Move(5, 1, 3, 3);
            case 1: return new Move(6, 1, 4, 3);
            case 2: return new Move(5, 1, 7, 3);
            case 3: return new Move(6, 1, 8, 3);
            case 4: return new Move(4, 2, 8, 2);
            default: return new Move(5, 2,9, 2);
        }

    }

    /// <summary>
    /// Types that count as any colour in Joinable.
    /// </summary>
    static bool Universal(int type) {
        return type == Gem.AMBER || type == Gem.AMETYST || type == Gem.DIAMOND;
    }

    /// <summary>
    /// Returns the type three gems would match as, or 0 if they can't. Stones, gems of value 25,
    /// type 0 and silver at either end block a match. Silver in the middle matches when both ends
    /// share a type.
    /// </summary>
    static int Joinable(GemInfo a, GemInfo b, GemInfo c) {
        if (a.type == Gem.STONE || b.type == Gem.STONE || c.type == Gem.STONE
            || a.value == 25 || b.value == 25 || c.value == 25
            || a.type == 0 || b.type == 0 || c.type == 0
            || a.type == Gem.SILVER || c.type == Gem.SILVER)
            return 0;

        if (a.type == c.type
            && b.type == Gem.SILVER)
            return a.type;

        // first holds the one non-universal type seen so far, or -1 while only universal gems were
        // seen. E.g. for universal, X, X: a leaves first at -1, b sets it to X, c equals X, so X
        // is returned.
        int first = -1;
        if (!Universal(a.type))
            first = a.type;
        if (first == -1) {
            first = Universal(b.type) ? -1 : b.type;
        }
        else {
            first = Universal(b.type) ? first : (first == b.type ? first : 0);
            if (first == 0) return 0;
        }
        
        // a and b are both universal, so c decides; if c is universal too, its own type is
        // returned.
        if (first == -1)
            return c.type;

        return Universal(c.type) ? first : (first == c.type ? first : 0);
    }

    /// <summary>
    /// Collects each matching triple that touches cell (i, j) in six directions, for rows 0..3 and
    /// columns stepping by two from 4 − i to 8 + i (row 0: 4, 6, 8; row 3: 1 to 11).
    /// </summary>
    static List<_3InRow> Get3InRows(GemInfo[,] order) {
        List<_3InRow> current = new List<_3InRow>();
        for (int i = 0; i < 4; i++) {
            for (int j = 4 - i; j < 9 + i; j += 2) {
                // Each guard yields 0 for a triple that would leave the scanned area. The i == 3
                // checks stop triples reaching row 4, and the i == 0 checks skip those using a
                // left or lower neighbour on row 0. i + j == 4 and j − i == 8 mark the first and
                // last cell of a row.
                int right = i == 3 || j == 11 ? 0 : Joinable(order[i, j], order[i, (j + 1)], order[i, (j + 2)]);
                int left = i == 0 ? 0 : Joinable(order[i, j - 1], order[i, j], order[i, j + 1]);
                int upRight = i == 3 || i + j == 4 ? 0 : Joinable(order[i, j], order[i, j - 1], order[i + 1, j - 1]);
                int downLeft = i == 0 ? 0 : Joinable(order[i, j - 1], order[i, j], order[i - 1, j]);
                int upLeft = i == 3 || j - i == 8 ? 0 : Joinable(order[i, j], order[i, j + 1], order[i + 1, j + 1]);
                int downRight = i == 0 ? 0 : Joinable(order[i, j + 1], order[i, j], order[i - 1, j]);

                // Each match is stored with its middle gem's position, the axis and the matched
                // type; right and left both use HORIZONTAL but differ in which cell is the middle.
                if (right != 0)
                    current.Add(new _3InRow(i, j + 1, Axis.HORIZONTAL, right));
                if (left != 0)
                    current.Add(new _3InRow(i, j, Axis.HORIZONTAL, left));
                if (upRight != 0)
                    current.Add(new _3InRow(i, j - 1, Axis.UPWARD, upRight));
                if (downLeft != 0)
                    current.Add(new _3InRow(i, j, Axis.UPWARD, downLeft));
                if (upLeft != 0)
                    current.Add(new _3InRow(i, j + 1, Axis.SLOPE, upLeft));
                if (downRight != 0)
                    current.Add(new _3InRow(i, j, Axis.SLOPE, downRight));
            }
        }

        return current;
    }

    /// <summary>
    /// Lists the gems along one axis through pos, reading order[y, x]. Horizontal rows span x = 3 −
    /// y to 9 + y, so row 0 has 7 cells and row 3 has 13.
    /// </summary>
    static List<GemListElement> GetLine(Axis axis, GemPosition pos, GemInfo[,] order) {
        List<GemListElement> line = new List<GemListElement>();

        if(axis == Axis.HORIZONTAL) {
            for (int i = 3 - pos.y; i <= 9 + pos.y; i++) {
                line.Add(new GemListElement(i, pos.y, order));
            }
        }
        else {
            if (axis == Axis.UPWARD) {
                // The walk starts on row 3, steps right on cells where x + y is odd and down a row
                // otherwise, and ends once x − y exceeds 9 or y drops below 0. The start x is
                // moved back by the rows between pos and row 3, plus one when pos's parity is
                // even.
                bool isLong = (pos.x + pos.y) % 2 == 1;
                int x = pos.x - (3 - pos.y) - (isLong ? 0 : 1);
                int y = 3;
                while (x - y <= 9 && y >= 0) {
                    line.Add(new GemListElement(x, y, order));
                    isLong = (x + y) % 2 == 1;
                    if (isLong)
                        x++;
                    else y--;
                }
            }
            else {

                // Mirror of the upward walk: it starts right of pos, steps left on odd x + y
                // cells, and stops when x + y falls below 3 or y below 0.
                bool isLong = (pos.x + pos.y) % 2 == 1;
                int x = pos.x + (3 - pos.y) + (isLong ? 0 : 1);
                int y = 3;
                while (x + y >= 3 && y >= 0) {
                    line.Add(new GemListElement(x, y, order));
                    isLong = (x + y) % 2 == 1;
                    if (isLong)
                        x--;
                    else y--;
                }
            }
        }

        return line;
    }

    /// <summary>
    /// A found match: middle cell, axis and the gem type returned by Joinable.
    /// </summary>
    struct _3InRow
    {
        public GemPosition minddle;
        public Axis axis;
        public int color;
        public _3InRow(int x, int y, Axis axis, int type) {
            minddle = new GemPosition(x, y);
            this.axis = axis;
            this.color = type;
        }
    }

    /// <summary>
    /// A position plus gem data; the board constructor reads order[y, x], row first.
    /// </summary>
    struct GemListElement
    {
        public GemPosition pos;
        public GemInfo info;

        public GemListElement(int x, int y, int type, int value) {
            pos = new GemPosition(x, y);
            info = new GemInfo(type, value);
        }
        public GemListElement(int x, int y, GemInfo[,] order) {
            pos = new GemPosition(x, y);
            info = new GemInfo(order[y, x].type, order[y, x].value);
        }
    }
}
