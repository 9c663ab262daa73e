/*
 * A plain data container with public fields and no methods. Most fields are floats that come in a,
 * b and c variants with an unsuffixed aggregate, and a second set repeats that pattern with a 1
 * suffix. Double, unsigned integer and further float fields follow. As class fields, all of them
 * start at zero until assigned.
 */
using System;

namespace Modbus
{
    /// <summary>
    /// Данные для анализатора параметров качества
    /// </summary>
	internal class ModbusData
	{

		public float Ua;
		public float Ub;
		public float Uc;

		public float U;

		public float Uab;
		public float Ubc;
		public float Uca;
		public float Ul;

		public float Ia;
		public float Ib;
		public float Ic;
		public float I;

		public float Pa;
		public float Pb;
		public float Pc;
		public float P;

		public float Qa;
		public float Qb;
		public float Qc;
		public float Q;

		public float Sa;
		public float Sb;
		public float Sc;

		public float S;

		public float Ua1;
		public float Ub1;
		public float Uc1;

		public float U1;

		public float Uab1;
		public float Ubc1;
		public float Uca1;
		public float Ul1;

		public float Ia1;
		public float Ib1;
		public float Ic1;
		public float I1;

		public float Pa1;
		public float Pb1;
		public float Pc1;
		public float P1;

		public float Qa1;
		public float Qb1;
		public float Qc1;
		public float Q1;

		public float Sa1;
		public float Sb1;
		public float Sc1;

		public float S1;

		public float cosa;
		public float cosb;
		public float cosc;

		public float cos;

		public float F;

		public float Up0;
		public float Up1;
		public float Up2;

		public float KuU;
		public float KdU;

		public float Ip0;
		public float Ip1;
		public float Ip2;

		public float KuI;
		public float KdI;

		public float THD;
		public float reserv;

		/// <summary>
		/// These four are Double rather than float, which gives them more precision than the other
		/// measured values.
		/// </summary>
		public Double WPp;
		public Double WPm;
		public Double WQp;
		public Double WQm;

		public UInt64 TC;
		public UInt32 time;
		public UInt16 ms;
		public float T;

		public UInt16 KU;
		public UInt16 KI;

		public UInt16 QU;
		public UInt16 QI;

		public float E_Ua;
		public float E_Ub;
		public float E_Uc;
		public float E_I0;
		public float E_U0;
		/// <summary>
		/// diagnostic and reserv2 are 16-bit unsigned values, unlike the float E_ fields before
		/// them.
		/// </summary>
		public UInt16 diagnostic;
		public UInt16 reserv2;
	};


}
