/*
 * Role numbering starts at 1, so Employee is 2 and Manager 3; no role has the value zero.
 */
namespace Services
{
    public enum UserRole
    {
        Admin = 1,
        Employee,
        Manager
    }
}
