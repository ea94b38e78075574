/*
 * Three database kinds with explicit codes 0, 1 and 2.
 */
namespace DBConnectionMngr;

internal enum DBTypes
{
    dbtMSSQL = 0,
    dbtOracle = 1,
    dbtSybase = 2,
}
