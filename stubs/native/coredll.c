/*
 * Stand-in for the phone's coredll.dll, for running BikeDashboard on Linux. Mono finds it as
 * libcoredll.so beside BikeDashboard.exe:
 *   gcc -shared -fPIC -o <outdir>/libcoredll.so stubs/native/coredll.c
 * It exports only what the program calls: LocalAlloc (ordinal #33), LocalFree (ordinal #36),
 * PowerPolicyNotify (does nothing: there is no power manager here) and KernelIoControl, whose
 * reboot request ends the process, as the phone's reset would.
 */
#include <stdio.h>
#include <stdlib.h>

#define LMEM_ZEROINIT 0x0040
/* CTL_CODE(FILE_DEVICE_HAL, 15, METHOD_BUFFERED, FILE_ANY_ACCESS) */
#define IOCTL_HAL_REBOOT 0x0101003C

void *LocalAlloc33(int uFlags, int uBytes) __asm__("\"#33\"");
void *LocalFree36(void *hMem) __asm__("\"#36\"");

void *LocalAlloc33(int uFlags, int uBytes)
{
    return (uFlags & LMEM_ZEROINIT) ? calloc(1, uBytes) : malloc(uBytes);
}

/* Returns NULL on success, as the phone's LocalFree does. */
void *LocalFree36(void *hMem)
{
    free(hMem);
    return NULL;
}

void PowerPolicyNotify(int dwMessage, int dwData)
{
}

int KernelIoControl(unsigned int dwIoControlCode, void *lpInBuf, int nInBufSize, void *lpOutBuf, int nOutBufSize, int *lpBytesReturned)
{
    if (dwIoControlCode == IOCTL_HAL_REBOOT) {
        fprintf(stderr, "coredll stand-in: KernelIoControl(IOCTL_HAL_REBOOT): the device reboots, ending the process\n");
        exit(0);
    }
    return 0;
}
