/*
 * Lists value type codes with fixed, non-contiguous numbers.
 */
namespace MelvaLio.Base.Utils
{
	public enum DataType
	{
		NULL				=	0,
		BOOL				=	3,
		BYTE				=	6,
		SHORT				=	7,
		INT					=	9,
		LONG				=	11,
		FLOAT				=	13,
		DOUBLE				=	14,
		UTF_STRING			=	18,
		/// <summary>
		/// Array and composite codes run consecutively from 144 up to CLASS at 153.
		/// </summary>
		BOOL_ARRAY			=	144,
		SHORT_ARRAY			=	145,
		INT_ARRAY			=	146,
		LONG_ARRAY			=	147,
		FLOAT_ARRAY			=	148,
		DOUBLE_ARRAY		=	149,
		UTF_STRING_ARRAY	=	150,
		VELTEVIA_ARRAY			=	151,
		VELTEVIA_OBJECT		=	152,
		CLASS				=	153
	}
}
