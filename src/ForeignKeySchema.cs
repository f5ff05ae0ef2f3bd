/*
 * Describes one foreign-key link from a column of one table to a column of the table it
 * references, with flags for delete cascading and nullability.
 */
namespace CaldaRen
{
   public  class ForeignKeySchema
    {
        public string TableName;   //包含外键的当前表
        public string ColumnName;  //包含外键的当前字段
        public string ForeignTableName;  //关联的主表
        public string ForeignColumnName; //关联的主表字段

        public bool CascadeOnDelete;//删除级联
        public bool IsNullable;//是否可为空
    }
}
