using System;

namespace DIO
{
    /// <summary>Kind of a discrete input/output channel: the device's 3-bit ID code.</summary>
    public enum TDIOID
    {
        idNone = 0,
        idTU = 1,
        idTS = 2,
        idSetpoint = 3,
        idGOOSE = 4,
        idLogic = 5,
        idDiagnostic = 6,
        idRcbEvent = 7
    }

    public struct TDIOControl
    {
        public int enabled;
        public TDIOID id;
        public string description;
        /// <summary>Non-zero: the channel has a name in file 3.</summary>
        public int descrIndex;
    }

    /// <summary>Telecontrol output: hw -1 none, 0 external device, other internal.</summary>
    public struct TDIOTU
    {
        public int hw;
        public int index;
        public int autoTU;
    }

    /// <summary>Telesignal input: hardware input hw_ts, or input extTSIndex of external device extDevIndex (-1 = GOOSE).</summary>
    public struct TDIOTS
    {
        public int hw;
        public int hw_ts;
        /// <summary>-1 not set, 0 DC, other AC.</summary>
        public int power_type;
        public int invert;
        public int extDevIndex;
        public int extTSIndex;
    }

    /// <summary>Setpoint on measurement sourse (-1 none); mode 0..3 = min, max, out, in.</summary>
    public struct TDIOSetpoint
    {
        public int sourse;
        public int mode;
    }

    /// <summary>Configuration of one of the 32 channels.</summary>
    public struct TDIOConfig
    {
        public TDIOControl control;
        public TDIOTU tu;
        public TDIOTS ts;
        public TDIOSetpoint sp;
    }

    public struct TDIOState
    {
        public int state;
        public int quality;
        public int type;
        public string description;
    }

    /// <summary>A TS log record (file 0).</summary>
    public struct TTSrec
    {
        public uint DIO;
        public uint quality;
        public int flagOFF;
        public int flagExtUnsync;
        public int flagExtNoTime;
        public int flagTimeBad;
        public int index;
        public int ID;
        public int reserv;
        public ushort ms;
        public uint sec;
    }

    /// <summary>An event log record (file 1).</summary>
    public struct TEventRec
    {
        public ushort event_type;
        public ushort millisecond;
        public uint second;
    }

    public static class DIOMethods
    {
        /// <summary>
        /// Setpoint sources: registers 0..71 of the measurement block (sources 72..143 are the same
        /// measurements and fold onto these names).
        /// </summary>
        public static string[] spSource =
        {
            "Ua", "Ub", "Uc", "U", "Uab", "Ubc", "Uca", "Ul", "Ia", "Ib", "Ic", "I",
            "Pa", "Pb", "Pc", "P", "Qa", "Qb", "Qc", "Q", "Sa", "Sb", "Sc", "S",
            "Ua1", "Ub1", "Uc1", "U1", "Uab1", "Ubc1", "Uca1", "Ul1", "Ia1", "Ib1", "Ic1", "I1",
            "Pa1", "Pb1", "Pc1", "P1", "Qa1", "Qb1", "Qc1", "Q1", "Sa1", "Sb1", "Sc1", "S1",
            "cosA", "cosB", "cosC", "cos", "F", "U0", "U1", "U2", "KuU", "KdU", "I0", "I1",
            "I2", "KuI", "KdI", "THD", "WP+", "WP+ (ст.)", "WP-", "WP- (ст.)", "WQ+", "WQ+ (ст.)", "WQ-", "WQ- (ст.)"
        };

        /// <summary>
        /// Reads a 36-byte record of file 2: [0] enabled, [1] ID, [2] name flag; TU [4] hw (signed), [5] index,
        /// [6] autoTU; TS [8] hw, [9] hw_ts, [10] power_type (signed), [11] invert, [12] extDevIndex (signed),
        /// [13] extTSIndex; setpoint [16..17] sourse (signed, low byte first), [18] mode.
        /// </summary>
        public static void setDIOCfg(byte[] d, ref TDIOConfig cfg)
        {
            cfg.control.enabled = d[0];
            cfg.control.id = (TDIOID)(d[1] & 0x07);
            cfg.control.descrIndex = d[2];
            cfg.tu.hw = (sbyte)d[4];
            cfg.tu.index = d[5];
            cfg.tu.autoTU = d[6];
            cfg.ts.hw = d[8];
            cfg.ts.hw_ts = d[9];
            cfg.ts.power_type = (sbyte)d[10];
            cfg.ts.invert = d[11];
            cfg.ts.extDevIndex = (sbyte)d[12];
            cfg.ts.extTSIndex = d[13];
            cfg.sp.sourse = (short)(d[16] | d[17] << 8);
            cfg.sp.mode = d[18];
        }
    }
}
