/*
 * Status codes for a tool's edit cycle, numbered 0 to 14: insert and edit phases, point changes,
 * and Need requests for further input.
 */
namespace Velrilin.Design.TurboViewer.Framework
{
	public enum ToolStatus
	{
		TsUndefined		= 0,            
		TsInsertBegin	= 1,
		TsEditBegin		= 2,
		TsEditEnd		= 3,
		TsEditDelete	= 4,
		TsEditCancel	= 5,
		TsPointInsert	= 6,
		TsPointChanged	= 7,
		TsPointDelete	= 8,
		TsNeedText		= 9,
		TsNeedProperty	= 10,
		TsNeedLinks		= 11,
		TsNeedDelete	= 12,
		TsNeedCancel	= 13,
		TsNeedMultiLineText	= 14
	}	
}
