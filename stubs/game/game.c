/* Stand-in for the game, which does not run here. It is not the game: it only holds, at the
 * game's addresses, the memory that the trainer reads and writes, and waits until it is killed.
 * Build it as TekkenGame-Win64-Shipping so that the trainer's poll finds it by name. */
#include <fcntl.h>
#include <stdint.h>
#include <sys/mman.h>
#include <unistd.h>

int main(void)
{
    /* The game's module: a file of that name mapped where the game's image lies, so that the
     * trainer's "TekkenGame-Win64-Shipping.exe+0x..." codes and absolute addresses fall in it. */
    int fd = open("TekkenGame-Win64-Shipping.exe", O_RDWR | O_CREAT | O_TRUNC, 0644);
    if (fd < 0 || ftruncate(fd, 0x3500000) != 0)
        return 1;
    char *module = mmap((void *)0x140000000, 0x3500000, PROT_READ | PROT_WRITE, MAP_SHARED | MAP_FIXED, fd, 0);
    char *heap = mmap((void *)0x20000000, 0x100000, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED, -1, 0);
    if (module == MAP_FAILED || heap == MAP_FAILED)
        return 1;

    /* Base of the lag addresses (read at +0x4E0, written at +0x4F4). */
    *(int32_t *)0x1434936A0 = 0x20000000;
    /* Player 2: module+0x345D930 -> 0x20001000 -> 0x20002000; state at +0x6E30, stun type at +0x6E34. */
    *(uint64_t *)(module + 0x345D930) = 0x20001000;
    *(uint64_t *)0x20001000 = 0x20002000;

    for (;;)
        pause();
}
