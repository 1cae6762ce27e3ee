using BCrypt.Net;

public class PasswordHelper
{
    //The function to do the random salting
    private static string CreateSalt()
    {
        /* Generates a new random salt using the cost factor provided. */
        return GenerateSalt(12);
    }
    //Returns the hash of the password
    public static string HashNewPassword(string password)
    {
        return HashPasswordWithSalt(password, CreateSalt());
    }
    //Verify the password against the stored hash
    public static bool VerifyPassword(string password, string hash)
    {
        return CheckPassword(password, hash);
    }
    internal static string GenerateSalt(int workFactor)
    {
        // A work factor of 12 means 2^12 key-expansion rounds; each step up doubles the hashing
        // time.
        return BCrypt.Net.BCrypt.GenerateSalt(workFactor);
    }
    internal static string HashPasswordWithSalt(string password, string salt)
    {
        return BCrypt.Net.BCrypt.HashPassword(password, salt);
    }
    internal static bool CheckPassword(string password, string hash)
    {
        // Salt and cost are read back from the stored hash, so no separate salt is kept.
        return BCrypt.Net.BCrypt.Verify(password, hash);
    }
}
